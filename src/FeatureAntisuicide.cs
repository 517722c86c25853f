/*
 * Applying this feature turns on GameManager's EnableAntiSuicide flag.
 */
using UnityEngine;

public class FeatureAntisuicide : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableAntiSuicide = true;
    }
}
