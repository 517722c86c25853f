/*
 * Sets EnableNewZoom before calling SetZoomValues, so that call sees the flag.
 */
using UnityEngine;

public class FeatureZoom : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableNewZoom = true;
        GameManager.instance.SetZoomValues();
    }
}
