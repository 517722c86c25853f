/*
 * Applying this feature turns on GameManager's EnableSlowTailBurn flag.
 */
using UnityEngine;



public class FeatureSlowerTrail : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableSlowTailBurn = true;
    }
}
