/*
 * Applying this feature turns on GameManager's EnableNewCutAlgo flag.
 */
using UnityEngine;

public class FeatureNewCutAlgo : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableNewCutAlgo = true;
    }
}
