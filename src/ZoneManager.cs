using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the players with their zones and keeps the lists of both. The human is OwnerID 1; each
/// bot gets the smallest free id from 2.
/// </summary>
public class ZoneManager : MonoBehaviour
{
    public static ZoneManager instance;

    public Zone ZonePrefab;
    public Player PlayerPrefab;

    /// <summary>
    /// The palette: Colors, ShadowColors and ScoreColors go together by index.
    /// </summary>
    public List<Color> Colors = new List<Color>();
    public List<Color> ShadowColors = new List<Color>();
    public List<Color> ScoreColors = new List<Color>();
    public List<string> BotNames = new List<string>();

    public const string HUMAN_NAME = "You";

    /// <summary>
    /// The registered players, the dead human waiting for a revive included.
    /// </summary>
    [HideInInspector]
    public List<Player> Players = new List<Player>();

    private List<Zone> _zones = new List<Zone>();

    void Awake()
    {
        instance = this;
    }

    public Player SpawnPlayer(bool isIA)
    {
        Zone zone = Instantiate(ZonePrefab);
        Player player = Instantiate(PlayerPrefab);

        int id = isIA ? GetFreeBotID() : 1;

        Vector2 spawn = Playground.Instance.GetAvailablePosition();
        zone.Offset = spawn;
        player.transform.position = new Vector3(spawn.x, spawn.y, 0f);

        int colorIndex = ChooseColorIndex();
        zone.IndexColor = colorIndex;
        zone.Color = Colors[colorIndex];
        zone.ShadowColor = ShadowColors[colorIndex];
        zone.ScoreColor = ScoreColors[colorIndex];

        player.PlayerName = isIA ? ChooseBotName() : HUMAN_NAME;
        player.SkinId = isIA ? ChooseBotSkin() : InventoryManager.instance.SelectedSkin;
        player.IsIA = isIA;
        player.OwnerID = id;
        player.Zone = zone.GetComponent<MeshFilter>();
        player.name = (isIA ? "Bot_" : "Player_") + id;

        zone.IsPlayer = !isIA;
        zone.Owner = player;
        zone.OwnerID = id;

        Players.Add(player);

        // A prefab kept inactive in the scene gives inactive clones: they wake up here, with
        // every field already set.
        zone.gameObject.SetActive(true);
        player.gameObject.SetActive(true);

        return player;
    }

    private int GetFreeBotID()
    {
        int id = 2;
        while (GetPlayerByID(id) != null)
            id++;
        return id;
    }

    /// <summary>
    /// A random palette index, one no living player uses when there is one.
    /// </summary>
    private int ChooseColorIndex()
    {
        List<int> free = new List<int>();
        for (int i = 0; i < Colors.Count; i++)
            free.Add(i);

        foreach (Player p in Players)
        {
            if (p == null || p.Zone == null) continue;
            Zone z = p.Zone.GetComponent<Zone>();
            if (z != null && !z.IsDestroyed) free.Remove(z.IndexColor);
        }

        if (free.Count == 0)
            return Random.Range(0, Colors.Count);
        return free[Random.Range(0, free.Count)];
    }

    /// <summary>
    /// A random bot name, one no living player has when there is one.
    /// </summary>
    private string ChooseBotName()
    {
        List<string> free = new List<string>(BotNames);
        foreach (Player p in Players)
            if (p != null) free.Remove(p.PlayerName);

        List<string> from = free.Count > 0 ? free : BotNames;
        return from[Random.Range(0, from.Count)];
    }

    private string ChooseBotSkin()
    {
        List<SkinData> skins = InventoryManager.instance.Skins;
        return skins[Random.Range(0, skins.Count)].id;
    }

    /// <summary>
    /// Old cut algorithm: every other living player whose whole outline lies inside zone's
    /// outline dies.
    /// </summary>
    public void CheckEncompass(Zone zone)
    {
        if (zone == null || zone.IsDestroyed)
            return;

        List<Vector2> outline = zone.GetPoints();
        if (outline == null || outline.Count < 3)
            return;

        foreach (Player p in Players.ToArray())
        {
            if (p == null || !p.gameObject.activeInHierarchy || p.OwnerID == zone.OwnerID || p.Zone == null)
                continue;

            Zone other = p.Zone.GetComponent<Zone>();
            if (other == null || other == zone || other.IsDestroyed)
                continue;

            List<Vector2> points = other.GetPoints();
            if (points == null || points.Count == 0)
                continue;

            if (MeshUtils.IsPointInsideSkipEdges(points, outline, false))
                p.Die(true);
        }
    }

    public void RegisterZone(Zone zone, bool isPlayer)
    {
        if (!_zones.Exists(z => ReferenceEquals(z, zone)))
            _zones.Add(zone);
    }

    public void DeregisterZone(Zone zone)
    {
        _zones.RemoveAll(z => ReferenceEquals(z, zone));
    }

    public void DeregisterPlayer(Player player, bool refresh)
    {
        Players.RemoveAll(p => ReferenceEquals(p, player));

        if (refresh && UIManager.Instance != null)
            UIManager.Instance.UpdateRanking();
    }

    /// <summary>
    /// The bots registered and not destroyed.
    /// </summary>
    public int GetNbPlayers()
    {
        int count = 0;
        foreach (Player p in Players)
            if (p != null && p.IsIA)
                count++;
        return count;
    }

    /// <summary>
    /// The latest registered player with that id that is not destroyed, or null.
    /// </summary>
    public Player GetPlayerByID(int id)
    {
        for (int i = Players.Count - 1; i >= 0; i--)
            if (Players[i] != null && Players[i].OwnerID == id)
                return Players[i];
        return null;
    }

    public List<Player> GetPlayers()
    {
        return Players;
    }
}
