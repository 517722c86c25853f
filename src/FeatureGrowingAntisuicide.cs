/*
 * Applying this feature turns on both EnableLevelKill and EnableAntiSuicide.
 */
using UnityEngine;

public class FeatureGrowingAntisuicide : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableLevelKill = true;
        GameManager.instance.EnableAntiSuicide = true;
    }
}
