/*
 * Applies the same settings as FeatureSkin, then also turns on EnableLevelKill; SetNewHome still
 * runs after EnableNewHome is set.
 */
using UnityEngine;

public class FeatureSkinGrowing : AbstractFeature
{
	public override void OnApplyTesting()
	{
		GameManager.instance.EnableSkins = true;
		GameManager.instance.EnableAchievements = true;
		GameManager.instance.EnableFeedbacks = true;
		GameManager.instance.EnableNewHome = true;
		UIManager.Instance.references.SkinButton.SetActive(true);
		UIManager.Instance.SetNewHome();
        GameManager.instance.EnableLevelKill = true;
    }
}
