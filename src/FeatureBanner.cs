/*
 * Applying this feature changes no game or interface state.
 */
using UnityEngine;

public class FeatureBanner : AbstractFeature
{
	public override void OnApplyTesting()
	{
	}
	
	private void OnBannerDisplayed(float height)
	{

	}
}
