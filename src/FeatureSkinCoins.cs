/*
 * Turns on skins, feedbacks, coins and the new home, shows the skin button and the coin counter,
 * then calls SetNewHome.
 */
using UnityEngine;

public class FeatureSkinCoins : AbstractFeature
{
	public override void OnApplyTesting()
	{
        GameManager.instance.EnableSkins = true;
        GameManager.instance.EnableFeedbacks = true;
		GameManager.instance.EnableCoins = true;
		GameManager.instance.EnableNewHome = true;
		UIManager.Instance.references.SkinButton.SetActive(true);
		UIManager.Instance.references.CoinsCounterContainer.SetActive(true);
		UIManager.Instance.SetNewHome();
	}	
}
