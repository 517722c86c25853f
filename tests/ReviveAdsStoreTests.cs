/*
 * Exercises the end of a life and the purchase and settings screens: reviving or declining after
 * the human dies, the no-ads purchase answered unpaid or paid, and the vibration setting. Deaths
 * come from DieOnce, which loops the human across its own trail; the purchase and setting tests
 * reboot on the same data folder to check what persists.
 */
using System.Linq;
using Dalmevan.Sauce.Internal.Ads;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ReviveAdsStoreTests
{
    /// <summary>
    /// Boots without bots so only the human is in play, then waits 1.2 seconds for a prompt
    /// offering both Revive and NoThanks.
    /// </summary>
    static Player DieOnce(string cohort = "")
    {
        Play.Boot(cohort, bots: false);
        Play.StartGame();
        Play.CrossOwnTrail();
        SceneBuilder.Wait(1.2f);
        Assert.True(Play.Shows("[Revive]") && Play.Shows("[NoThanks]"));
        return Play.Human;
    }

    [Fact]
    public void ReviveRespawnsTheHumanInItsZoneAndTheGameGoesOn()
    {
        Player human = DieOnce("FeatureSkin");
        Assert.False(human.gameObject.activeSelf);
        int revives = AchievementManager.instance.GetData(AchievementKeys.Revive);

        Assert.True(SceneBuilder.Tap("Revive"));
        SceneBuilder.Wait(0.1f);
        Assert.True(human.gameObject.activeSelf);
        // The respawn point lies inside the human's own zone.
        Assert.True(human.PlayerZone.IsPointInside(human.transform.position));
        SceneBuilder.Wait(6f);

        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shows("[Revive]"));
        Assert.False(Play.Shows("Game Over"));
        Assert.Equal(revives + 1, AchievementManager.instance.GetData(AchievementKeys.Revive));
        Vector3 before = human.transform.position;
        SceneBuilder.Wait(0.5f);
        // A changed position over half a second shows that play has resumed.
        Assert.NotEqual(before, human.transform.position);
        Play.NoErrors();
    }

    [Fact]
    public void DecliningOrLettingTheCountdownRunOutEndsTheGame()
    {
        DieOnce();
        Assert.True(SceneBuilder.Tap("NoThanks"));
        SceneBuilder.Wait(1f);
        Assert.True(Play.Shows("Game Over"));

        Assert.True(SceneBuilder.Tap("Continue"));
        Play.StartGame();
        Play.CrossOwnTrail();
        SceneBuilder.Wait(1.2f);
        Assert.True(Play.Shows("[Revive]"));
        // Waited out: 1.2 plus 5.5 seconds after the crash, the prompt has closed on its own and
        // Game Over shows.
        SceneBuilder.Wait(5.5f);
        Assert.False(Play.Shows("[Revive]"));
        Assert.True(Play.Shows("Game Over"));
        Play.NoErrors();
    }

    [Fact]
    public void TheBannerShowsAndAnUnpaidPurchaseLeavesTheBar()
    {
        Play.Boot(bots: false);
        Assert.True(SceneBuilder.AllActive<BannerBackground>().Any());

        Assert.True(SceneBuilder.Tap("NoAds"));
        Assert.False(DalmevanSauce.IsPremium());
        Assert.True(Play.Shows("[NoAds]"));

        // Without a data argument this boot uses a fresh folder, so it starts from no saved
        // purchase.
        Play.Boot(bots: false);
        Assert.False(DalmevanSauce.IsPremium());
    }

    [Fact]
    public void APaidPurchaseMakesThePlayerPremiumAndHidesBarAndBanner()
    {
        string data = Play.Boot(bots: false);
        // The store is told to answer the next purchase as paid before the tap.
        StoreStandIn.AnswerPaidForTest(true);
        Assert.True(SceneBuilder.Tap("NoAds"));
        SceneBuilder.Wait(0.1f);

        Assert.True(DalmevanSauce.IsPremium());
        // Once premium, the NoAds button is gone in both its enabled and disabled forms.
        Assert.False(Play.Shows("[NoAds]") || Play.Shows("[NoAds] (off)"));
        Assert.False(SceneBuilder.AllActive<BannerBackground>().Any());

        Play.Boot(bots: false, data: data);
        Assert.True(DalmevanSauce.IsPremium());
        Assert.False(Play.Shows("[NoAds]"));
        Assert.False(SceneBuilder.AllActive<BannerBackground>().Any());
    }

    [Fact]
    public void VibrationFlipsAndPersists()
    {
        string data = Play.Boot(bots: false);
        Assert.True(Play.Shows("[Vibration] (off)"));
        Assert.True(SceneBuilder.Tap("Settings"));
        SceneBuilder.Wait(0.5f);
        Assert.True(Play.Shows("[Restore]") && Play.Shows("[Policy]"));
        Assert.True(SceneBuilder.Tap("Vibration"));
        Assert.False(GameManager.instance.Vibrations);

        // Rebooting with the same folder shows the flag was saved.
        Play.Boot(bots: false, data: data);
        Assert.False(GameManager.instance.Vibrations);
    }
}
