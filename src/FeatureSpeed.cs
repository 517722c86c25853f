/*
 * Sets EnableSpeed before calling SetSpeedValues, so that call sees the flag.
 */
using UnityEngine;

public class FeatureSpeed : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableSpeed = true;
        GameManager.instance.SetSpeedValues();
    }
}
