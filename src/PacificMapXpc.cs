/*
 * Achievement on PacificScore, which is stored in hundredths of a percent while the objective is
 * in whole percent, hence the factor of 100 in each check.
 */
using UnityEngine;

public class PacificMapXpc : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.PacificScore);
    }

    public override string GetStringCurrentState()
    {
        // Example: 4050 becomes "40,50%"; a dot decimal separator is swapped for a comma.
        return (AchievementManager.instance.GetData(AchievementKeys.PacificScore) / 100.0f).ToString("F2").Replace(".", ",") + "%";
    }

    public override bool IsValid()
    {
        return GetCurrentState() >= GetObjective() * 100;
    }

    public override float GetPercent()
    {
        int val = GetCurrentState();
        // Example: an objective of 20 becomes 2000, so a state of 500 gives 0.25.
        int objectif = GetObjective() * 100;
        return (float)val / objectif;
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
