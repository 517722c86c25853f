/*
 * Applying this feature turns on GameManager's EnableLevelKill flag only.
 */
using UnityEngine;

public class FeatureGrowingWithSpeed : AbstractFeature
{
    public override void OnApplyTesting()
    {
        GameManager.instance.EnableLevelKill = true;
    }
}
