/*
 * Applying this feature turns on GameManager's EnableFeedbacks flag.
 */
using UnityEngine;



public class FeatureFeedbacks : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableFeedbacks = true;
    }
}
