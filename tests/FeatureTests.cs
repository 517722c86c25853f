/*
 * Checks the feature switches that Play.Boot can name. A feature under test must change
 * GameManager and Application settings when it is booted. A Validated feature must apply after
 * FeatureManager.Reset even when it was not the one booted. Two play features, anti-suicide and
 * the new cut algorithm, are checked by steering the human.
 */
using UnityEngine;
using Xunit;

public class FeatureTests
{
    [Fact]
    public void ATestingFeatureAppliesForItsCohortAndAValidatedOneAlways()
    {
        Play.Boot("FeatureZoom");
        Assert.Equal(15f, GameManager.instance.CameraMinSize);
        Assert.Equal(10f, GameManager.instance.PlayerSpeed);

        Play.Boot("FeatureFPS");
        Assert.Equal(30, Application.targetFrameRate);
        // At 30 frames per second, each simulated frame lasts 1/30 s.
        Assert.Equal(1f / 30, SceneBuilder.FrameSeconds);

        Play.Boot("FeatureMaps");
        // Booting another feature brings back a camera minimum of 20 and 60 frames per second, so
        // the earlier boots' settings do not carry over.
        Assert.Equal(20f, GameManager.instance.CameraMinSize);
        Assert.Equal(60, Application.targetFrameRate);

        FeatureSpeed speed = FeatureManager.instance.GetComponentInChildren<FeatureSpeed>();
        speed.state = AbstractFeature.State.Validated;
        FeatureManager.instance.Reset();
        // Marking speed Validated and calling Reset raises the speed from 10 to 15, and within 0.1
        // s a bot moves at that speed, checked to two decimals.
        Assert.Equal(15f, GameManager.instance.PlayerSpeed);
        Player bot = ZoneManager.instance.Players.Find(p => p.IsIA);
        SceneBuilder.Wait(0.1f);
        Assert.Equal(15f, bot.GetComponent<Rigidbody2D>().velocity.magnitude, 2);
    }

    [Fact]
    public void AntiSuicideKeepsTheHumanAliveAcrossItsOwnTrail()
    {
        Play.Boot("FeatureAntisuicide", bots: false);
        Player human = Play.StartGame();
        Play.CrossOwnTrail();
        // 1.2 s is the wait after which the endless game shows Revive. Here the human must still
        // be active and no revive is offered.
        SceneBuilder.Wait(1.2f);
        Assert.True(human.gameObject.activeSelf);
        Assert.False(Play.Shows("[Revive]"));
    }

    [Fact]
    public void TheNewCutAlgorithmCutsARivalZoneThatAClaimCrosses()
    {
        Play.Boot("FeatureNewCutAlgo", bots: false);
        Player human = Play.StartGame();
        Vector2 home = human.PlayerZone.Offset;
        // dir points from the human's home toward the origin, or to the right when home is within
        // 1 unit of it; side is dir turned a quarter turn.
        Vector2 dir = home.magnitude > 1f ? -home.normalized : Vector2.right;
        Vector2 side = new Vector2(-dir.y, dir.x);

        Player bot = ZoneManager.instance.SpawnPlayer(true);
        Zone rival = bot.Zone.GetComponent<Zone>();
        rival.Offset = home + dir * 22f;
        bot.transform.position = rival.Offset + dir * 5f - side * 5f;
        SceneBuilder.Wait(1f / 60);
        // After one frame the bot is disabled and stopped, so it stays beside its zone while the
        // human's loop passes through that zone.
        bot.enabled = false;
        bot.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        SceneBuilder.Wait(0.1f);
        float before = rival.GetMeshArea();
        Assert.True(rival.GetComponent<PolygonCollider2D>().isTrigger);

        // The human goes out 2.6 s along dir, 1.5 s sideways and 2.6 s back, which makes a loop
        // across the rival zone 22 units out.
        Play.Steer(dir.x, dir.y, 2.6f);
        Play.Steer(side.x, side.y, 1.5f);
        Play.Steer(-dir.x, -dir.y, 2.6f);
        // A replacement bot spawns in the frames that close the claim, before it has a zone.
        SceneBuilder.Stick(-side.x, -side.y);
        float left = 0.8f, share = human.ZonePercent;
        // The loop steps frame by frame for at most 0.8 s and stops once the share changes. While
        // it runs, whenever the point 0.6 units ahead of the human lies in its own zone, NbPlayers
        // is raised above the current count.
        for (; left > 0f && human.ZonePercent == share; left -= SceneBuilder.FrameSeconds)
        {
            if (human.PlayerZone.IsPointInside((Vector2)human.transform.position + human.GetComponent<Rigidbody2D>().velocity.normalized * 0.6f))
                GameManager.instance.NbPlayers = ZoneManager.instance.GetNbPlayers() + 2;
            SceneBuilder.Wait(SceneBuilder.FrameSeconds);
        }
        // Waits out whatever is left of the 0.8 s.
        SceneBuilder.Wait(left);

        Assert.True(bot != null, "the rival outside the captured outline lives");
        Assert.True(human.ZonePercent > 2f);
        // The claim must cut more than 10 units of area from the rival zone.
        Assert.True(rival.GetMeshArea() < before - 10f, rival.GetMeshArea() + " from " + before);
        Play.NoErrors();
    }
}
