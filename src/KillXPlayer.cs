/*
 * Achievement on the Kill counter from AchievementManager; validating it unlocks unlockableSkinId.
 */
using UnityEngine;

public class KillXPlayer : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Kill);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
