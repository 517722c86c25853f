/*
 * Achievement on the SecondsOutsideZone counter, displayed with an "s" suffix, so 90 shows as
 * "90s"; validating it unlocks unlockableSkinId.
 */
using UnityEngine;

public class TimeOutsideZone : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.SecondsOutsideZone);
    }

    public override string GetStringCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.SecondsOutsideZone) + "s";
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
