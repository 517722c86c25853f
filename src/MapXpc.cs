/*
 * Achievement on GameScore, which is stored in hundredths of a percent while the objective is in
 * whole percent, hence the factor of 100 in each check.
 */
using UnityEngine;

public class MapXpc : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.GameScore);
    }

    public override string GetStringCurrentState()
    {
        // Example: 1234 becomes "12,34%"; a dot decimal separator is swapped for a comma.
        return (AchievementManager.instance.GetData(AchievementKeys.GameScore) / 100.0f).ToString("F2").Replace(".", ",") + "%";
    }

    public override bool IsValid()
    {
        return GetCurrentState() >= GetObjective()*100;
    }

    public override float GetPercent()
    {
        int val = GetCurrentState();
        // Example: an objective of 50 becomes 5000, so a state of 2500 gives 0.5.
        int objectif = GetObjective()*100;
        return (float)val / objectif;
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
