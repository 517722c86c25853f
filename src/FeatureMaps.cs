/*
 * Applying this feature turns on GameManager's EnableMaps flag.
 */
using UnityEngine;

public class FeatureMaps : AbstractFeature
{
    public override void OnApplyTesting()
    {
        GameManager.instance.EnableMaps = true;
    }
}
