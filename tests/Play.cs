using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the start does: a fresh scene, taps, the stick and frames.</summary>
static class Play
{
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "arena-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Boots the scene; without bots, the ones already spawned die and no more come.</summary>
    public static string Boot(string cohort = "", bool bots = true, string data = null)
    {
        data = data ?? NewData();
        UnityEngine.Random.InitState(12345);
        SceneBuilder.Boot(data, cohort);
        if (!bots)
        {
            GameManager.instance.NbPlayers = 1;
            SceneBuilder.Wait(1f / 60);
            foreach (Player p in ZoneManager.instance.Players.ToArray()) p.Die(true);
            SceneBuilder.Wait(0.5f);
        }
        return data;
    }

    public static Player Human { get { return ZoneManager.instance.GetPlayerByID(1); } }

    /// <summary>Taps Play and waits for the human's drop-in.</summary>
    public static Player StartGame()
    {
        Assert.True(SceneBuilder.Tap("Play"));
        SceneBuilder.Wait(1.5f);
        return Human;
    }

    public static void Steer(float x, float y, float seconds)
    {
        SceneBuilder.Stick(x, y);
        SceneBuilder.Wait(seconds);
    }

    /// <summary>A trip out of the zone and back: the ground between is claimed.</summary>
    public static void Claim()
    {
        Steer(1, 0, 1.6f);
        Steer(0, 1, 0.8f);
        Steer(-1, 0, 2.2f);
        Steer(0, -1, 0.5f);
    }

    /// <summary>A loop outside the zone that crosses its own trail.</summary>
    public static void CrossOwnTrail()
    {
        Steer(1, 0, 2.0f);
        Steer(0, 1, 0.7f);
        Steer(-1, 0, 0.5f);
        Steer(0, -1, 1.5f);
    }

    public static bool Shows(string text) { return SceneBuilder.Screen().Split('\n').Contains(text); }

    public static void NoErrors() { Assert.Empty(Engine.Exceptions); }
}
