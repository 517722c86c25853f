/*
 * Achievement on the ConsecutiveDays counter, displayed with a "d" suffix, so 5 shows as "5d";
 * validating it unlocks unlockableSkinId.
 */
using UnityEngine;

public class ConsecutiveDays : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays);
    }

    public override string GetStringCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays) + "d";
    }

    public override void OnValidation()
    {
        InventoryManager.instance.UnlockSkin(unlockableSkinId);
    }
}
