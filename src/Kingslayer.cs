/*
 * Achievement on the Kingslayer counter from AchievementManager; validating it unlocks
 * unlockableSkinId.
 */
using UnityEngine;

public class Kingslayer : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.Kingslayer);
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
