/*
 * Sets EnableMediumSpeed before calling SetSpeedValues, so that call sees the flag.
 */
using UnityEngine;

public class FeatureMediumSpeed : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableMediumSpeed = true;
        GameManager.instance.SetSpeedValues();
    }
}
