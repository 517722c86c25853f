/*
 * Applying this feature turns on GameManager's EnablePokedex flag.
 */
using UnityEngine;

public class FeaturePokedex : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnablePokedex = true;
    }
}
