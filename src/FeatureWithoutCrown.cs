/*
 * Applying this feature only sets GameManager's CrownDisabled flag.
 */
using UnityEngine;

public class FeatureWithoutCrown : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.CrownDisabled = true;
    }
}
