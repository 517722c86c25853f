/*
 * Achievement on the Multikill counter, displayed as the plain number; validating it unlocks
 * unlockableSkinId.
 */
using UnityEngine;

public class Multikill : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Multikill);
    }

    public override string GetStringCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Multikill).ToString();
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
