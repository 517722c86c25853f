/*
 * Plays whole games through the Play and SceneBuilder helpers. Each test boots the scene, moves
 * simulated time on with Wait, and checks the texts on screen and the state of GameManager,
 * ZoneManager and the players. Boot returns saved data, and a later Boot can load it to check what
 * persists between runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessGameTests
{
    [Fact]
    public void StartShowsHomeWhileBotsClaimGround()
    {
        Play.Boot();
        SceneBuilder.Wait(3f);

        Assert.True(Play.Shows("[Play]"));
        Assert.True(Play.Shows("Best: 0.00%"));
        Assert.True(Play.Shows("[Settings]") && Play.Shows("[NoAds]"));
        // Entries in Players are checked for null before use.
        Player[] bots = ZoneManager.instance.Players.Where(p => p != null && p.IsIA).ToArray();
        Assert.Equal(GameManager.instance.NbPlayers - 1, ZoneManager.instance.GetNbPlayers());
        // Both counts equal NbPlayers - 1, so on the home screen every counted player is a bot.
        Assert.Equal(GameManager.instance.NbPlayers - 1, bots.Length);
        Assert.All(bots, b => Assert.True(b.PlayerZone.GetMeshArea() > 0f));
        Play.NoErrors();
    }

    [Fact]
    public void ABotAsksForAPathAgainAfterOneFails()
    {
        Play.Boot();
        SceneBuilder.Wait(1f);
        Player bot = ZoneManager.instance.Players.First(p => p != null && p.IsIA);
        IA ia = bot.GetComponent<IA>();
        Pathfinding.GridGraph grid = AstarPath.active.data.gridGraph;
        // Width and depth are kept so the grid can be restored after it is emptied.
        int width = grid.width, depth = grid.depth;

        // A grid of zero width and depth has no nodes, so the destination chosen next gets no
        // path.
        grid.SetDimensions(0, 0, grid.nodeSize);
        AstarPath.active.Scan();
        ia.ChooseDestinations();
        SceneBuilder.Wait(SceneBuilder.FrameSeconds);
        grid.SetDimensions(width, depth, grid.nodeSize);
        AstarPath.active.Scan();
        // Two frames on the restored grid give the bot time to ask again and receive a path.
        SceneBuilder.Wait(2 * SceneBuilder.FrameSeconds);

        // The first point of a new path is where the bot asked for it, a frame ago.
        Assert.True(Vector2.Distance(ia.GetCurrentDestination(), bot.transform.position) < 2f, ia.GetCurrentDestination() + " for a bot at " + bot.transform.position);
        Play.NoErrors();
    }

    [Fact]
    public void ClaimRaisesShareAndScore()
    {
        Play.Boot(bots: false);
        Player human = Play.StartGame();
        float before = human.ZonePercent;
        string scoreBefore = before.ToString("F2") + "%";
        Assert.True(Play.Shows(scoreBefore));

        Play.Claim();

        // The claim must add more than 0.3 points to the share, and the new value must show both
        // as the score and as the first line of the ranking.
        Assert.True(human.ZonePercent > before + 0.3f, human.ZonePercent + " after " + before);
        Assert.True(Play.Shows(human.ZonePercent.ToString("F2") + "%"));
        Assert.True(Play.Shows("1. You " + human.ZonePercent.ToString("F2") + "%"));
        Play.NoErrors();
    }

    [Fact]
    public void CrossingARivalsTrailKillsItAndCreditsTheKiller()
    {
        Play.Boot();
        Player human = Play.StartGame();
        Player victim = null;
        // Up to 600 steps of 1/60 s, or 10 simulated seconds, wait for a bot whose trail has more
        // than 12 points.
        for (int i = 0; i < 600 && victim == null; i++)
        {
            SceneBuilder.Wait(1f / 60);
            victim = ZoneManager.instance.Players.FirstOrDefault(p => p != null && p.IsIA && p.LineRenderer.positionCount > 12);
        }
        Assert.NotNull(victim);

        // Placing the human on the middle point of the rival's trail counts as crossing it.
        human.transform.position = victim.LineRenderer.GetPosition(victim.LineRenderer.positionCount / 2);
        SceneBuilder.Wait(0.5f);

        // The test checks for the rival's destruction by comparing the reference with null.
        Assert.True(victim == null, "the rival is destroyed");
        Assert.Equal(1, human.KillCount);
        Assert.True(Play.Shows("Kills: 1"));
    }

    [Fact]
    public void DeathWithoutReviveEndsTheGameAndKeepsTheBest()
    {
        string data = Play.Boot(bots: false);
        Player human = Play.StartGame();
        Play.CrossOwnTrail();
        SceneBuilder.Wait(1.2f);
        // The first death offers a revive; tapping it starts the second life.
        Assert.True(SceneBuilder.Tap("Revive"));
        SceneBuilder.Wait(0.5f);
        human = Play.Human;
        Play.CrossOwnTrail();
        SceneBuilder.Wait(1.5f);

        // After a revive, a second death gives no revive offer and ends the game.
        Assert.False(Play.Shows("[Revive]"));
        Assert.True(Play.Shows("Game Over"));
        float best = GameManager.instance.BestScore;
        Assert.True(best > 0f);
        Assert.True(SceneBuilder.Tap("Continue"));
        // Continue returns to the home screen, which shows the best score to two decimals.
        Assert.True(Play.Shows("Best: " + best.ToString("F2") + "%"));

        // Booting again from the saved data must keep that best score.
        Play.Boot(data: data);
        Assert.True(Play.Shows("Best: " + best.ToString("F2") + "%"));
    }

    [Fact]
    public void ReachingTheWholeArenaIsAVictory()
    {
        Play.Boot(bots: false);
        Player human = Play.StartGame();
        // A claim of the whole arena, played on an arena no larger than the human's zone.
        typeof(Playground).GetField("aera", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Playground.Instance, human.PlayerZone.GetMeshArea());
        Play.Claim();
        SceneBuilder.Wait(2.5f);

        Assert.True(Play.Shows("Victory!"));
        Assert.True(Play.Shows("100.00%"));
        // The winning player is destroyed at the end of the game.
        Assert.True(human == null, "the winner leaves the arena");
        Assert.True(SceneBuilder.Tap("Continue"));
        Assert.True(Play.Shows("Best: 100.00%"));
        Play.NoErrors();
    }

    [Fact]
    public void DeadBotsAreReplaced()
    {
        Play.Boot();
        Player bot = ZoneManager.instance.Players.First(p => p.IsIA);
        bot.Die(true);
        SceneBuilder.Wait(0.5f);
        // Half a second after a bot dies, the count is back to NbPlayers - 1 and the dead bot is
        // gone from the list.
        Assert.Equal(GameManager.instance.NbPlayers - 1, ZoneManager.instance.GetNbPlayers());
        Assert.DoesNotContain(bot, ZoneManager.instance.Players);
    }
}
