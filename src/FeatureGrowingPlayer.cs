/*
 * Applying this feature turns on level kill, level zone and feedbacks together.
 */
using UnityEngine;

public class FeatureGrowingPlayer : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableLevelKill = true;
        GameManager.instance.EnableLevelZone = true;
        GameManager.instance.EnableFeedbacks = true;
    }
}
