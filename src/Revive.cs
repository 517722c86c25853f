/*
 * Achievement on the Revive counter from AchievementManager; validating it unlocks
 * unlockableSkinId.
 */
using UnityEngine;

public class Revive : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Revive);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
