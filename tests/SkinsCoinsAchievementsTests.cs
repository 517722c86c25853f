/*
 * Checks how achievement progress, coins and daily connections feed skin unlocks on the
 * FeatureSkin cohorts. Tests write achievement data straight into AchievementManager and read the
 * result on the Skins screen or from InventoryManager; the coin test earns its reward from a real
 * game over, and the daily test edits the saved last-connection time, then drives pause and
 * resume.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class SkinsCoinsAchievementsTests
{
    [Fact]
    public void AnAchievementReachingItsObjectiveUnlocksItsSkin()
    {
        Play.Boot("FeatureSkin", bots: false);
        AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, 4);
        // Writing 2 after 4 does not lower the stored count: the screen still shows 4 of 5.
        AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, 2);
        Assert.True(SceneBuilder.Tap("Skins"));
        Assert.True(Play.Shows("SPHERE: 4 / 5"));
        Assert.True(Play.Shows("[SPHERE] (off)"));

        AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, 5);
        SceneBuilder.Tap("Back");
        SceneBuilder.Tap("Skins");
        Assert.True(Play.Shows("SPHERE: Unlocked"));
        Assert.True(InventoryManager.instance.IsUnlocked("SPHERE"));
        // Reaching SPHERE's objective of 5 kills unlocks only that skin; PYRAMID stays locked.
        Assert.False(InventoryManager.instance.IsUnlocked("PYRAMID"));
    }

    [Fact]
    public void NothingCountsInAMapGame()
    {
        Play.Boot("FeatureSkin", bots: false);
        GameManager.instance.EnableMaps = true;
        MapsManager.Instance.SetCurrentLevel(0);
        GameManager.instance.PlayInMap();
        // After PlayInMap, the same write that unlocks SPHERE in a normal game leaves the kill
        // count at 0.
        AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, 5);
        Assert.Equal(0, AchievementManager.instance.GetData(AchievementKeys.Kill));
        Assert.False(InventoryManager.instance.IsUnlocked("SPHERE"));
    }

    [Fact]
    public void ASelectedSkinIsTheHumansNextGame()
    {
        Play.Boot("FeatureSkin", bots: false);
        AchievementManager.instance.SetPersistentData(AchievementKeys.Kill, 5);
        SceneBuilder.Tap("Skins");
        Assert.True(SceneBuilder.Tap("SPHERE"));
        Assert.True(Play.Shows("SPHERE: Selected"));
        SceneBuilder.Tap("Back");

        Player human = Play.StartGame();
        Assert.Equal("SPHERE", human.SkinId);
        // The human's skin holds exactly one mesh renderer, named after the chosen skin.
        Assert.Equal("SPHERE", Assert.Single(human.Skin.GetComponentsInChildren<MeshRenderer>()).name);
    }

    [Fact]
    public void GameOverPaysCoinsAndAPricedSkinNeedsEnough()
    {
        string data = Play.Boot("FeatureSkinCoins", bots: false);
        Play.StartGame();
        Play.CrossOwnTrail();
        SceneBuilder.Wait(1.2f);
        float score = Play.Human.ZonePercent;
        SceneBuilder.Tap("NoThanks");
        SceneBuilder.Wait(1f);

        // The reward is the final zone percent times ten, rounded: 4.26% pays 43 coins.
        int reward = Mathf.RoundToInt(score * 10);
        Assert.True(Play.Shows("+" + reward + " coins"));
        Assert.Equal(reward, GameManager.instance.Coins);
        SceneBuilder.Tap("Continue");
        Assert.True(Play.Shows(reward.ToString()));

        SceneBuilder.Tap("Skins");
        Assert.True(Play.Shows("[CAR] (off)"));
        // CAR has a price; with only the reward in hand, the tap fails and no coins are spent.
        Assert.False(SceneBuilder.Tap("CAR"));
        Assert.Equal(reward, GameManager.instance.Coins);

        GameManager.instance.AddCoins(200);
        Assert.True(SceneBuilder.Tap("CAR"));
        // Coins fall from reward plus 200 back to reward, so buying CAR cost exactly 200.
        Assert.Equal(reward, GameManager.instance.Coins);
        Assert.True(Play.Shows("CAR: Selected"));

        Play.Boot("FeatureSkinCoins", bots: false, data: data);
        Assert.Equal(reward, GameManager.instance.Coins);
        // Rebooting on the same folder keeps both the coin balance and the bought, selected skin.
        Assert.Equal("CAR", InventoryManager.instance.SelectedSkin);
    }

    [Fact]
    public void TheDailyCheckCountsConsecutiveDays()
    {
        Play.Boot("FeatureSkin", bots: false);
        Assert.Equal(0, AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays));

        // The last check was yesterday, less than 24 hours ago.
        PlayerPrefs.SetString(PassiveDailyCheck.PLAYER_PREFS_LAST_CONNECTION, DateTime.UtcNow.Date.AddSeconds(-1).ToString(CultureInfo.InvariantCulture));
        // Pausing then resuming runs the daily check; a last connection one second before today's
        // UTC midnight counts as the day before, lifting the streak to 1.
        SceneBuilder.Pause();
        SceneBuilder.Resume();
        Assert.Equal(1, AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays));

        // A second check on the same day leaves the streak at 1.
        SceneBuilder.Resume();
        Assert.Equal(1, AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays));

        PlayerPrefs.SetString(PassiveDailyCheck.PLAYER_PREFS_LAST_CONNECTION, DateTime.UtcNow.AddDays(-3).ToString(CultureInfo.InvariantCulture));
        SceneBuilder.Resume();
        // A last connection three days back breaks the streak and resets it to 0.
        Assert.Equal(0, AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays));
    }
}
