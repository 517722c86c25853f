/*
 * Turns on skins, achievements, feedbacks and the new home and shows the skin button; SetNewHome
 * runs after EnableNewHome is set.
 */
using UnityEngine;

public class FeatureSkin : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableSkins = true;
        GameManager.instance.EnableAchievements = true;
        GameManager.instance.EnableFeedbacks = true;
        GameManager.instance.EnableNewHome = true;
        UIManager.Instance.references.SkinButton.SetActive(true);
        UIManager.Instance.SetNewHome();
    }
}
