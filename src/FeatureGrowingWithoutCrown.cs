/*
 * Turns on EnableLevelKill and sets CrownDisabled when this feature applies.
 */
using UnityEngine;

public class FeatureGrowingWithoutCrown : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableLevelKill = true;
        GameManager.instance.CrownDisabled = true;
    }
}
