/*
 * Sets EnableLowFPS before calling SetFPS, so that call sees the flag.
 */
using UnityEngine;

public class FeatureFPS : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableLowFPS = true;
        GameManager.instance.SetFPS();
    }
}
