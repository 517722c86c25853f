/*
 * Drives the Maps feature through the scene: the level list's locked slots, starting a map game
 * from a slot, and unlocking the next level from the best score. Each test boots the FeatureMaps
 * cohort, taps menus and waits real frames before reading managers or screen text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapsTests
{
    [Fact]
    public void SlotStatesFollowTheSavedUnlocks()
    {
        Play.Boot("FeatureMaps", bots: false);
        Assert.True(SceneBuilder.Tap("Maps"));
        Assert.True(Play.Shows("[Level1]"));
        // Only the slot right after the last unlocked level shows its cover requirement; the one
        // beyond shows ??? and hides its own 40% text.
        Assert.True(Play.Shows("[Level2] (off)"));
        Assert.True(Play.Shows("Cover 30% of the precedent map to unlock"));
        Assert.True(Play.Shows("[Level3] (off)"));
        Assert.True(Play.Shows("???"));
        Assert.False(Play.Shows("Cover 40% of the precedent map to unlock"));
        Assert.True(SceneBuilder.Tap("Back"));
        Assert.True(Play.Shows("[Play]"));
    }

    [Fact]
    public void SelectingALevelStartsAMapGameOnItsOutline()
    {
        Play.Boot("FeatureMaps");
        SceneBuilder.Tap("Maps");
        Assert.True(SceneBuilder.Tap("Level1"));
        SceneBuilder.Wait(1.5f);

        MapDatas level = MapsManager.Instance.GetCurrentLevel();
        Assert.True(GameManager.instance.IsMapsGame);
        Assert.Equal(1, level.m_Order);
        Assert.Equal(level.m_PlayerCount - 1, ZoneManager.instance.GetNbPlayers());
        var outline = level.m_Points.Select(p => new Vector2(p.x, p.z)).ToList();
        float area = MathUtils.GetPolygonSurface(outline);
        Assert.InRange(Playground.Instance.GetPercent(area / 2f), 51f, 51.01f);

        // Level 1 is the square of side 70; its walls stand one unit outside it.
        SceneBuilder.Wait(5f);
        // Worked: side 70 puts the edges at ±35 and the walls at ±36, so after five seconds of
        // play every living player must stay under 36.5 on both axes.
        Assert.All(ZoneManager.instance.Players.Where(p => p != null), p => Assert.True(Mathf.Max(Mathf.Abs(p.transform.position.x), Mathf.Abs(p.transform.position.y)) < 36.5f));
        Play.NoErrors();
    }

    [Fact]
    public void ReachingTheUnlockValueUnlocksTheNextLevel()
    {
        string data = Play.Boot("FeatureMaps", bots: false);
        SceneBuilder.Tap("Maps");
        SceneBuilder.Tap("Level1");
        SceneBuilder.Wait(1.5f);

        // The unlock boundary lies between these two scores: 30.5 keeps level 2 locked, 31 opens
        // it.
        GameManager.instance.SetBestScore(30.5f);
        Assert.False(MapsManager.Instance.IsNextLevelUnlocked());
        GameManager.instance.SetBestScore(31f);
        Assert.True(MapsManager.Instance.IsNextLevelUnlocked());

        // Rebooting on the same data folder checks that the unlock and the 31% best score were
        // saved; level 3 now shows its 40% requirement.
        Play.Boot("FeatureMaps", bots: false, data: data);
        SceneBuilder.Tap("Maps");
        Assert.True(Play.Shows("[Level2]"));
        Assert.True(Play.Shows("31.00%"));
        Assert.True(Play.Shows("Cover 40% of the precedent map to unlock"));
    }
}
