/*
 * Turns on EnableLevelKill and EnableFeedbacks, but not EnableLevelZone.
 */
using UnityEngine;

public class FeatureGrowingPlayerKillOnly : AbstractFeature
{
    public override void OnApplyTesting()
    {
        GameManager.instance.EnableLevelKill = true;
        GameManager.instance.EnableFeedbacks = true;
    }
}
