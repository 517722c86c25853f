// The host: builds the game's one scene in code (as the Unity editor's scene and prefabs would hold it),
// runs its frames and reads its screen. Used by Program and by the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CnControls;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All state is static: the scene itself lives in Engine, and the only fields here are the pending
/// tap shared between Tap and the nested EventSystem component.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Index i ties the i-th achievement goal in Build to this skin id and to offsets[i] in
    /// Skins(), so the three arrays must keep the same length and order.
    /// </summary>
    public static readonly string[] AchievementSkins = { "SPHERE", "PYRAMID", "HEART", "STAR", "DOVE", "GHOST", "CALENDAR", "KING" };

    /// <summary>
    /// The whole start-up: Engine.Reset(dataDir), DalmevanSauce.Initialize with the cohort, Build(),
    /// then a few frames so that every Start has run. Returns the scene's root.
    /// </summary>
    public static GameObject Boot(string dataDir, string cohort = "")
    {
        Engine.Reset(dataDir);
        // The cohort from the command line goes into the SDK settings unchanged; an empty string
        // is passed as given.
        DalmevanSauce.Initialize(new DalmevanSettings
        {
            IronSourceAndroidAppKey = "arena-android-key",
            Cohort = cohort,
            PrivacyPolicyUrl = "https://example.com/arena/privacy",
            GdprApplicable = false,
        });
        GameObject root = Build();
        // FrameSeconds is read again on each of the five steps, so a frame rate set by the game
        // during start-up changes the later steps' length.
        for (int i = 0; i < 5; i++) Engine.Step(FrameSeconds);
        return root;
    }

    /// <summary>One frame lasts 1 / Application.targetFrameRate seconds (60 before the game sets it).</summary>
    public static float FrameSeconds => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);

    /// <summary>Runs frames for the given seconds (at least one).</summary>
    public static void Wait(float seconds)
    {
        // Fractions of frames round up: the loop keeps stepping until the summed frame times reach
        // the request, and the 1e-4 tolerance stops float drift from adding a frame, e.g. wait 1
        // at 60 fps runs 60 frames, not 61.
        float done = 0f;
        do { float dt = FrameSeconds; Engine.Step(dt); done += dt; } while (done + 1e-4f < seconds);
    }

    /// <summary>
    /// Name of the button to press during the next frame; null means no tap is pending.
    /// </summary>
    static string _tapName;
    /// <summary>
    /// Whether the pending tap found and pressed a button, read by Tap after the frame.
    /// </summary>
    static bool _tapDone;

    /// <summary>
    /// Presses the active, interactable button named name (button.onClick.Invoke()); false when there
    /// is none. As on a device, the press is handled during a frame's Update (by the scene's
    /// EventSystem, first in the hierarchy), after the Start of the objects made the frame before;
    /// so a tap runs one frame.
    /// </summary>
    public static bool Tap(string name)
    {
        // Tap arms the name, runs one frame in which EventSystem.Update consumes it, and reports
        // the result; a name still set after the frame means no Update cleared it.
        _tapName = name;
        _tapDone = false;
        Engine.Step(FrameSeconds);
        // In that case the press happens after the frame instead of inside it.
        if (_tapName != null) { _tapName = null; _tapDone = Press(name); } // no EventSystem in the scene
        return _tapDone;
    }

    /// <summary>
    /// The first match in root-then-hierarchy order wins; inactive objects are never searched, so
    /// of the two "Back" buttons only the one on the screen currently shown can be pressed.
    /// </summary>
    static bool Press(string name)
    {
        Button button = AllActive<Button>().FirstOrDefault(b => b.name == name && b.interactable && b.isActiveAndEnabled);
        if (button == null) return false;
        // Invoking onClick runs the listeners directly, with no pointer events; the interactable
        // check above is what makes "(off)" buttons unpressable.
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// Private component that Build adds as the first child of the scene root.
    /// </summary>
    class EventSystem : MonoBehaviour
    {
        void Update()
        {
            // Clearing _tapName before pressing is what tells Tap afterwards that this frame
            // handled the tap, whether or not a button was found.
            if (_tapName == null) return;
            string name = _tapName;
            _tapName = null;
            _tapDone = Press(name);
        }
    }

    /// <summary>Holds the joystick at x, y.</summary>
    public static void Stick(float x, float y)
    {
        // The axes keep these values until the next Stick call, so the player keeps moving across
        // any later waits.
        CnInputManager.SetAxis("Horizontal", x);
        CnInputManager.SetAxis("Vertical", y);
    }

    /// <summary>
    /// Pause then focus loss, as when the app goes to the background; Resume sends the same two
    /// messages with the values reversed.
    /// </summary>
    public static void Pause()
    {
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Broadcast("OnApplicationFocus", false);
    }

    public static void Resume()
    {
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Broadcast("OnApplicationFocus", true);
    }

    /// <summary>
    /// Only the message is broadcast; no frame runs afterwards.
    /// </summary>
    public static void Quit() { Engine.Broadcast("OnApplicationQuit"); }

    /// <summary>
    /// The screen: every active Text and TextMeshPro text and every active Button ([name], with
    /// "(off)" when not interactable), one a line, in hierarchy order.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        // Each root is walked depth-first, so lines come out in hierarchy order.
        foreach (GameObject root in Engine.Roots()) Print(root.transform, sb);
        return sb.ToString();
    }

    static void Print(Transform t, StringBuilder sb)
    {
        // An inactive object hides its whole subtree, children included.
        if (!t.gameObject.activeInHierarchy) return;
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            // One object can give several lines, in component order; a Button prints even with no
            // text, while an empty Text is skipped, e.g. the Restore button built non-interactable
            // prints "[Restore] (off)" and an unfilled rank text prints nothing.
            if (c is Button b && b.enabled) sb.Append('[').Append(b.name).Append(']').Append(b.interactable ? "" : " (off)").Append('\n');
            else if (c is Text txt && txt.enabled && txt.text.Length > 0) sb.Append(txt.text).Append('\n');
            else if (c is TextMeshPro tmp && tmp.enabled && !string.IsNullOrEmpty(tmp.text)) sb.Append(tmp.text).Append('\n');
        }
        // Children follow their parent's own lines, in sibling order.
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), sb);
    }

    /// <summary>
    /// Inactive roots are skipped, and passing false leaves out components on inactive descendants;
    /// Press also checks isActiveAndEnabled and interactable on what comes back.
    /// </summary>
    public static IEnumerable<T> AllActive<T>() =>
        Engine.Roots().Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<T>(false));

    // ---------------------------------------------------------------- the scene

    /// <summary>
    /// Builds the scene under an inactive root with every field set, then activates it so that
    /// everything awakes in hierarchy order. DalmevanSauce must be initialized before.
    /// </summary>
    public static GameObject Build()
    {
        // The holder for prefab templates is made inactive on its own, so it stays inactive after
        // the root is activated and Instantiate gives inactive clones that the spawn code
        // activates itself.
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        Transform r = root.transform;
        // A tap name left over from an earlier scene would otherwise be pressed in this scene's
        // first frame.
        _tapName = null;
        // Created first, so it heads the hierarchy order that the Tap summary relies on.
        Go("EventSystem", r, typeof(EventSystem));

        // One material and one 1x1 sprite are shared by every renderer and image built below.
        Material blank = new Material();
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

        GameObject holder = Go("Prefabs", r);
        holder.SetActive(false);
        Prefabs p = MakePrefabs(holder.transform, blank, sprite);

        // Camera
        GameObject cam = Go("Main Camera", r, typeof(Camera), typeof(FollowTarget));
        // The MainCamera tag is what makes Camera.main return this camera.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 20;
        cam.GetComponent<FollowTarget>().references.offset = new Vector3(0, 0, -10);

        // Background
        GameObject bg = Go("Background", r, typeof(MeshFilter), typeof(MeshRenderer), typeof(Background));
        // The quad spans 20 units and is scaled by 4.5, so it covers 90 x 90 world units, placed
        // at z 20 behind the play plane at z 0, with the camera at -10.
        Mesh quad = new Mesh();
        quad.vertices = new[] { new Vector3(-10, -10, 0), new Vector3(-10, 10, 0), new Vector3(10, 10, 0), new Vector3(10, -10, 0) };
        quad.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        quad.uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        quad.RecalculateNormals();
        quad.RecalculateBounds();
        bg.GetComponent<MeshFilter>().sharedMesh = quad;
        bg.GetComponent<MeshRenderer>().sharedMaterial = blank;
        bg.transform.position = new Vector3(0, 0, 20);
        bg.transform.localScale = Vector3.one * 4.5f;

        Go("AstarPath", r, typeof(AstarPath));

        // Managers
        GameManager gm = Go("GameManager", r, typeof(GameManager)).GetComponent<GameManager>();
        // The background transform and dot template are handed to the GameManager before
        // activation, so its Awake sees them set.
        gm.Background = bg.transform;
        gm.dot = p.Dot;

        ZoneManager zm = Go("ZoneManager", r, typeof(ZoneManager)).GetComponent<ZoneManager>();
        zm.ZonePrefab = p.Zone;
        zm.PlayerPrefab = p.Player;
        // Fresh lists replace the component defaults; the loop fills all three together, so they
        // stay the same length and line up by index, which SpawnPlayer needs when it reads Colors,
        // ShadowColors and ScoreColors with one index.
        zm.Colors = new List<Color>(); zm.ShadowColors = new List<Color>(); zm.ScoreColors = new List<Color>();
        foreach (string hex in new[] { "#E84A5F", "#2A9DF4", "#F4B400", "#34A853", "#A259FF", "#FF7F11", "#00BFA6", "#FF5DA2", "#8D6E63", "#3F51B5" })
        {
            ColorUtility.TryParseHtmlString(hex, out Color c);
            zm.Colors.Add(c);
            // Shadow keeps 70% and score 85% of each channel with alpha forced to 1, e.g. a
            // channel of 1.0 gives 0.7 and 0.85.
            zm.ShadowColors.Add(new Color(c.r * 0.7f, c.g * 0.7f, c.b * 0.7f, 1f));
            zm.ScoreColors.Add(new Color(c.r * 0.85f, c.g * 0.85f, c.b * 0.85f, 1f));
        }
        // Twenty-five names; ZoneManager picks one no player holds and reuses names only when all
        // are taken.
        zm.BotNames = new List<string> { "Alex", "Bruno", "Chloe", "Dario", "Emma", "Felix", "Gina", "Hugo", "Ines", "Jonas",
            "Kira", "Leo", "Mila", "Nico", "Olga", "Paul", "Quinn", "Rosa", "Sami", "Tess", "Ugo", "Vera", "Walt", "Yuki", "Zoe" };

        // Its references are filled later by MakeUI; nothing reads them before the root is
        // activated at the end.
        GameObject uiManager = Go("UIManager", r, typeof(UIManager));

        MapsManager maps = Go("MapsManager", r, typeof(MapsManager)).GetComponent<MapsManager>();
        maps.references.Levels = MakeLevels(sprite);

        PoolManager pools = Go("PoolManager", r, typeof(PoolManager)).GetComponent<PoolManager>();
        // Each pool is given a template from the inactive prefab holder.
        pools.TrailPool = Pool("TrailPool", pools.transform, p.Trail);
        pools.TrailMaskPool = Pool("TrailMaskPool", pools.transform, p.TrailMask);
        pools.DestroyFXPool = Pool("DestroyFXPool", pools.transform, p.DestroyFX);

        PurchaseManager purchase = Go("PurchaseManager", r, typeof(PurchaseManager)).GetComponent<PurchaseManager>();

        GameObject achievements = Go("AchievementManager", r, typeof(AchievementManager));
        // Each goal is an achievement type with its objective; the i-th gets AchievementSkins[i],
        // e.g. Kingslayer with objective 1 unlocks "KING".
        var goals = new (Type type, int objective)[] {
            (typeof(KillXPlayer), 5), (typeof(Multikill), 3), (typeof(Revive), 1), (typeof(MapXpc), 50),
            (typeof(PacificMapXpc), 20), (typeof(TimeOutsideZone), 60), (typeof(ConsecutiveDays), 3), (typeof(Kingslayer), 1) };
        for (int i = 0; i < goals.Length; i++)
        {
            // The object is named after the type, and the component added by that type is fetched
            // back by type and cast to Achievement.
            Achievement a = (Achievement)Go(goals[i].type.Name, achievements.transform, goals[i].type).GetComponent(goals[i].type);
            a.objective = goals[i].objective;
            a.unlockableSkinId = AchievementSkins[i];
        }

        InventoryManager inventory = Go("InventoryManager", r, typeof(InventoryManager)).GetComponent<InventoryManager>();
        // Skins() builds a new list on each call; the copy made in MakePrefabs has the same ids,
        // which is why every inventory skin has a same-named model under the Player prefab's Skin.
        inventory.Skins = Skins();

        Go("PassiveDailyCheck", r, typeof(PassiveDailyCheck));

        GameObject features = Go("FeatureManager", r, typeof(FeatureManager));
        // One child object per feature type, each set to Testing with the type name as its group.
        foreach (Type t in FeatureTypes())
        {
            AbstractFeature f = (AbstractFeature)Go(t.Name, features.transform, t).GetComponent(t);
            f.state = AbstractFeature.State.Testing;
            f.ABGroup = t.Name;
        }

        // Playground
        GameObject ground = Go("Playground", r, typeof(MeshFilter), typeof(MeshRenderer), typeof(PolygonCollider2D), typeof(Playground));
        ground.GetComponent<MeshRenderer>().sharedMaterial = blank;
        Playground pg = ground.GetComponent<Playground>();
        pg.Radius = 100;
        pg.Color = new Color(0.96f, 0.96f, 0.92f, 1f);
        pg.ShadowColor = new Color(0.75f, 0.75f, 0.7f, 1f);
        // DeathCollider is a bare child transform with no components.
        pg.DeathCollider = Go("DeathCollider", ground.transform).transform;

        // UI
        UIManager.EditorReferences ui = uiManager.GetComponent<UIManager>().references;
        // MakeUI returns the NoAdsBar so the PurchaseManager can point at it.
        purchase.NoAdsBar = MakeUI(r, ui, p, sprite);

        // Activation is the moment every component added above awakes, in hierarchy order; the
        // prefab holder stays asleep.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Every concrete subclass of AbstractFeature in that assembly; ordinal sorting by name fixes
    /// the child order, since GetTypes gives no guaranteed order.
    /// </summary>
    static IEnumerable<Type> FeatureTypes() =>
        typeof(AbstractFeature).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(AbstractFeature)) && !t.IsAbstract).OrderBy(t => t.Name, StringComparer.Ordinal);

    static List<SkinData> Skins()
    {
        // CUBE comes first and is free; the eight achievement skins follow, also free, then three
        // priced skins, twelve in all.
        var skins = new List<SkinData> { new SkinData { id = "CUBE", crownOffset = 0f, price = 0 } };
        float[] offsets = { 0f, 0.3f, -0.1f, 0.2f, 0f, 0.1f, 0.25f, 0.4f };
        for (int i = 0; i < AchievementSkins.Length; i++)
            skins.Add(new SkinData { id = AchievementSkins[i], crownOffset = offsets[i], price = 0 });
        skins.Add(new SkinData { id = "CAR", crownOffset = 0.1f, price = 200 });
        skins.Add(new SkinData { id = "DIAMOND", crownOffset = 0.2f, price = 500 });
        skins.Add(new SkinData { id = "ROCKET", crownOffset = 0.5f, price = 1000 });
        return skins;
    }

    // ---------------------------------------------------------------- levels

    static List<MapDatas> MakeLevels(Sprite icon)
    {
        var levels = new List<MapDatas>();
        // Corners in clockwise order (x, z), so that each direction's left ("up" of its rotation) points outward.
        levels.Add(Level(1, 6, 30, icon, Subdivide(new[] { new Vector2(-35, -35), new Vector2(-35, 35), new Vector2(35, 35), new Vector2(35, -35) }, 5f)));
        // With a step of 5, the 70 x 70 square above gives 14 points a side (56), and this 100 x
        // 60 rectangle gives 20 + 12 + 20 + 12 = 64 points.
        levels.Add(Level(2, 8, 40, icon, Subdivide(new[] { new Vector2(-50, -30), new Vector2(-50, 30), new Vector2(50, 30), new Vector2(50, -30) }, 5f)));
        var circle = new List<Vector2>();
        // Negative angles run clockwise like the other outlines: 72 points, 5 degrees apart on
        // radius 45, starting at (45, 0), with i = 18 at (0, -45).
        for (int i = 0; i < 72; i++) { float a = -i * 2 * Mathf.PI / 72; circle.Add(new Vector2(45 * Mathf.Cos(a), 45 * Mathf.Sin(a))); }
        levels.Add(Level(3, 10, 50, icon, circle));
        var cross = new[] { new Vector2(-20, -50), new Vector2(-20, -20), new Vector2(-50, -20), new Vector2(-50, 20), new Vector2(-20, 20), new Vector2(-20, 50),
            new Vector2(20, 50), new Vector2(20, 20), new Vector2(50, 20), new Vector2(50, -20), new Vector2(20, -20), new Vector2(20, -50) };
        // Eight cross edges of length 30 give 6 points each and four of length 40 give 8, so 80
        // points.
        levels.Add(Level(4, 10, 60, icon, Subdivide(cross, 5f)));
        return levels;
    }

    static List<Vector2> Subdivide(Vector2[] corners, float step)
    {
        var points = new List<Vector2>();
        for (int i = 0; i < corners.Length; i++)
        {
            Vector2 a = corners[i], b = corners[(i + 1) % corners.Length];
            // Rounding up keeps every piece at most step long, e.g. an edge of 12 with step 5
            // gives 3 pieces of 4; Max(1) keeps a zero-length edge from a repeated corner
            // contributing its start point.
            int n = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(a, b) / step));
            // k stops at n - 1, so b is not added here; it is the next edge's first point, and
            // each corner appears once.
            for (int k = 0; k < n; k++) points.Add(a + (b - a) * ((float)k / n));
        }
        return points;
    }

    static MapDatas Level(int order, int players, int unlock, Sprite icon, List<Vector2> outline)
    {
        MapDatas level = ScriptableObject.CreateInstance<MapDatas>();
        level.name = "Level" + order;
        level.m_Order = order;
        level.m_PlayerCount = players;
        level.m_UnlockValue = unlock;
        level.m_ScaleFactor = 1f;
        level.m_ScreenSize = 20f;
        level.m_LevelIcon = icon;
        level.m_Points = new List<Vector3>();
        level.m_Directions = new List<Vector3>();
        int n = outline.Count;
        for (int i = 0; i < n; i++)
        {
            // Indices wrap, so the first point's prev is the last point and the last point's next
            // is the first.
            Vector2 prev = outline[(i + n - 1) % n], cur = outline[i], next = outline[(i + 1) % n];
            // The direction bisects the incoming and outgoing unit edges, e.g. at corner (-35, 35)
            // of the first square, prev (-35, 30) and next (-30, 35) give (0,1) + (1,0),
            // normalized to about (0.707, 0.707); on straight runs it equals the edge direction.
            Vector2 dir = ((cur - prev).normalized + (next - cur).normalized).normalized;
            // The 2D outline is laid on the XZ plane: y becomes z and y is set to 0.
            level.m_Points.Add(new Vector3(cur.x, 0, cur.y));
            level.m_Directions.Add(new Vector3(dir.x, 0, dir.y));
        }
        return level;
    }

    // ---------------------------------------------------------------- prefabs

    class Prefabs
    {
        /// <summary>
        /// Templates built once under the inactive holder and handed to managers and to the Player
        /// prefab.
        /// </summary>
        public Player Player; public Zone Zone; public GameObject NameTag, Crown, Trail, TrailMask, DestroyFX, Dot;
        public ProgressCanvas ProgressCanvas; public LevelListSlot LevelSlot; public Button SkinSlot;
    }

    static Prefabs MakePrefabs(Transform holder, Material blank, Sprite sprite)
    {
        Prefabs p = new Prefabs();

        p.Dot = Go("Dot", holder, typeof(SpriteRenderer));

        p.NameTag = Go("NameTag", holder, typeof(TextMeshPro), typeof(FollowTarget));
        // The name tag follows its target 1.2 above and 1 unit nearer the camera.
        p.NameTag.GetComponent<FollowTarget>().references.offset = new Vector3(0, 1.2f, -1f);

        p.Crown = Go("Crown", holder, typeof(MeshFilter), typeof(MeshRenderer), typeof(FollowTarget));
        p.Crown.GetComponent<MeshRenderer>().sharedMaterial = blank;
        p.Crown.GetComponent<FollowTarget>().references.offset = new Vector3(0, 0, -1f);

        GameObject canvas = Go("ProgressCanvas", holder, typeof(ProgressCanvas), typeof(FollowTarget));
        // The canvas is scaled to 0.02 and follows just below its target.
        canvas.transform.localScale = Vector3.one * 0.02f;
        canvas.GetComponent<FollowTarget>().references.offset = new Vector3(0, -1f, -1f);
        p.ProgressCanvas = canvas.GetComponent<ProgressCanvas>();
        p.ProgressCanvas.references.LevelProgress = Img("LevelProgress", canvas.transform, sprite);
        // The progress bar starts empty.
        p.ProgressCanvas.references.LevelProgress.fillAmount = 0f;

        p.Trail = Go("Trail", holder, typeof(LineRenderer));
        p.Trail.GetComponent<LineRenderer>().sharedMaterial = blank;
        p.TrailMask = Go("TrailMask", holder, typeof(MeshFilter), typeof(MeshRenderer));
        p.TrailMask.GetComponent<MeshRenderer>().sharedMaterial = blank;
        p.DestroyFX = Go("DestroyFX", holder, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(AutoDesactive));
        p.DestroyFX.GetComponent<ParticleSystemRenderer>().sharedMaterial = blank;

        // Zone
        GameObject zone = Go("Zone", holder, typeof(MeshFilter), typeof(MeshRenderer), typeof(Zone));
        // The Zone template carries the "Zone" tag, so every spawned zone is tagged.
        zone.tag = "Zone";
        zone.GetComponent<MeshRenderer>().sharedMaterial = blank;
        p.Zone = zone.GetComponent<Zone>();
        p.Zone.Renderer = zone.GetComponent<MeshRenderer>();
        p.Zone.Dot = p.Dot;
        p.Zone.ShadowMesh = MeshChild("ShadowMesh", zone.transform, blank);
        // The shadow mesh sits 0.5 further from the camera than its zone, so it is drawn behind
        // it.
        p.Zone.ShadowMesh.transform.localPosition = new Vector3(0, 0, 0.5f);
        p.Zone.MaskMesh = MeshChild("MaskMesh", zone.transform, blank);
        p.Zone.CreatedMesh = MeshChild("CreatedMesh", zone.transform, blank);
        p.Zone.ShadowStartRenderer = Go("ShadowStartRenderer", zone.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        p.Zone.ShadowStartRenderer.sharedMaterial = blank;

        // Player
        GameObject player = Go("Player", holder, typeof(Player), typeof(Seeker), typeof(IA), typeof(Rigidbody2D),
            typeof(CircleCollider2D), typeof(LineRenderer), typeof(UseSkin));
        // Gravity is off so the body does not fall in the flat play plane; the circle collider has
        // radius 0.3.
        player.GetComponent<Rigidbody2D>().gravityScale = 0f;
        player.GetComponent<CircleCollider2D>().radius = 0.3f;
        player.GetComponent<LineRenderer>().sharedMaterial = blank;
        IA ia = player.GetComponent<IA>();
        // The IA is wired to the Seeker on the same object and to the shared dot template.
        ia.Seeker = player.GetComponent<Seeker>();
        ia.Dot = p.Dot;

        // Each SkinData gets a child model named by its id, so UseSkin's name comparison finds
        // exactly one model to keep active; the Renderers list follows the same order as Skins().
        GameObject skin = Go("Skin", player.transform, typeof(Skin));
        foreach (SkinData s in Skins())
        {
            MeshRenderer model = Go(s.id, skin.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            model.sharedMaterial = blank;
            skin.GetComponent<Skin>().Renderers.Add(model);
        }
        LineRenderer burning = Go("LineRendererForBurning", player.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
        burning.sharedMaterial = blank;
        GameObject particles = Go("ZoneParticles", player.transform, typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        particles.GetComponent<ParticleSystemRenderer>().sharedMaterial = blank;
        Player pl = player.GetComponent<Player>();
        // The collider child is given a back reference to the Player it belongs to.
        Go("Player2DCollider", player.transform, typeof(Player2DCollider)).GetComponent<Player2DCollider>().player = pl;

        // The name tag, crown and progress canvas passed here are templates from the inactive
        // holder.
        pl.Skin = skin;
        pl.Dot = p.Dot;
        pl.LineRendererForBurning = burning;
        pl.PlayerNameObject = p.NameTag;
        pl.ZoneParticles = particles.GetComponent<ParticleSystem>();
        pl.CrownPrefab = p.Crown;
        pl.ProgressCanvasPrefab = p.ProgressCanvas;
        p.Player = pl;

        // Level slot
        GameObject slot = UI("LevelSlot", holder, typeof(Image), typeof(Button), typeof(LevelListSlot));
        // The slot template's children start empty, except TextUnlockUnknow, which shows "???".
        slot.GetComponent<Image>().sprite = sprite;
        LevelListSlot.EditorReferences lr = slot.GetComponent<LevelListSlot>().references;
        lr.Icon = Img("Icon", slot.transform, sprite);
        lr.IconBest = Img("IconBest", slot.transform, sprite);
        lr.BestText = Txt("BestText", slot.transform, "");
        lr.BestBarContainer = UI("BestBar", slot.transform);
        lr.BestBarShadow = Img("BestBarShadow", lr.BestBarContainer.transform, sprite);
        lr.BestBarFill = Img("BestBarFill", lr.BestBarContainer.transform, sprite);
        lr.Limit = Img("Limit", lr.BestBarContainer.transform, sprite);
        lr.TextUnlock = Txt("TextUnlock", slot.transform, "");
        lr.TextUnlockUnknow = Txt("TextUnlockUnknow", slot.transform, "???");
        lr.Crowns = UI("Crowns", slot.transform, typeof(Image));
        p.LevelSlot = slot.GetComponent<LevelListSlot>();

        // Skin slot
        GameObject skinSlot = UI("SkinSlot", holder, typeof(Image), typeof(Button));
        // The skin slot template is a button with an empty Label child.
        Txt("Label", skinSlot.transform, "");
        p.SkinSlot = skinSlot.GetComponent<Button>();
        return p;
    }

    static MeshFilter MeshChild(string name, Transform parent, Material blank)
    {
        GameObject go = Go(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().sharedMaterial = blank;
        return go.GetComponent<MeshFilter>();
    }

    static ObjectPool Pool(string name, Transform parent, GameObject prefab)
    {
        ObjectPool pool = Go(name, parent, typeof(ObjectPool)).GetComponent<ObjectPool>();
        pool.Prefab = prefab;
        return pool;
    }

    // ---------------------------------------------------------------- UI

    static NoAdsBar MakeUI(Transform r, UIManager.EditorReferences ui, Prefabs p, Sprite sprite)
    {
        // All screens hang under one Canvas; Home is left active and the other screens are
        // deactivated as they are built.
        GameObject canvas = UI("Canvas", r);

        // Home
        ui.Home = UI("Home", canvas.transform);
        Transform home = ui.Home.transform;
        // The lambda reads GameManager.instance at click time, so the instance set during Awake is
        // the one called.
        ButtonUI("Play", home, sprite, () => GameManager.instance.Play());
        ui.BestScoreText = Txt("BestScore", home, "");
        ui.MapsButton = ButtonUI("Maps", home, sprite, () => UIManager.Instance.ShowMaps()).gameObject;
        // Maps, NewHome, Skins and the coin counter start hidden, so a fresh home screen shows
        // only Play, the best-score text and the bars below.
        ui.MapsButton.SetActive(false);
        ui.NewHome = UI("NewHome", home);
        ui.NewHome.SetActive(false);
        ui.SkinButton = ButtonUI("Skins", ui.NewHome.transform, sprite, () => UIManager.Instance.ShowSkins()).gameObject;
        ui.SkinButton.SetActive(false);
        ui.CoinsCounterContainer = UI("CoinsCounter", ui.NewHome.transform, typeof(Image));
        ui.CoinsCounterContainer.SetActive(false);
        ui.CoinsText = Txt("Coins", ui.CoinsCounterContainer.transform, "0");

        // The position is set through a cast to RectTransform, which works because UI() creates
        // the object with one.
        GameObject settings = UI("SettingsBar", home, typeof(SettingsBar));
        ((RectTransform)settings.transform).anchoredPosition = new Vector2(0, 105.5f);
        SettingsBar bar = settings.GetComponent<SettingsBar>();
        ui.SettingsBar = bar;
        SettingsBar.EditorReferences sr = bar.references;
        sr.SettingsButton = ButtonUI("Settings", settings.transform, sprite, bar.TriggerSettings);
        sr.SettingImage = sr.SettingsButton.GetComponent<Image>();
        sr.RestoreButton = ButtonUI("Restore", settings.transform, sprite, bar.TriggerRestore);
        sr.RestoreImage = sr.RestoreButton.GetComponent<Image>();
        sr.PolicyButton = ButtonUI("Policy", settings.transform, sprite, bar.TriggerPolicy);
        sr.PolicyImage = sr.PolicyButton.GetComponent<Image>();
        sr.VibrationButton = ButtonUI("Vibration", settings.transform, sprite, bar.TriggerVibration);
        sr.VibrationOnImage = Img("VibrationOn", sr.VibrationButton.transform, sprite);
        sr.VibrationOffImage = Img("VibrationOff", sr.VibrationButton.transform, sprite);
        // Only Settings is pressable at start: Restore, Policy and Vibration print as "(off)", and
        // their images are fully transparent.
        foreach (Button b in new[] { sr.RestoreButton, sr.PolicyButton, sr.VibrationButton }) b.interactable = false;
        foreach (Image i in new[] { sr.RestoreImage, sr.PolicyImage, sr.VibrationOnImage, sr.VibrationOffImage }) i.color = new Color(1, 1, 1, 0);

        GameObject noAds = UI("NoAdsBar", home, typeof(NoAdsBar));
        NoAdsBar noAdsBar = noAds.GetComponent<NoAdsBar>();
        // The NoAds button calls the bar's own TryBuyNoAds.
        noAdsBar.references.NoAdsButton = ButtonUI("NoAds", noAds.transform, sprite, noAdsBar.TryBuyNoAds);
        noAdsBar.references.NoAds = noAdsBar.references.NoAdsButton.GetComponent<Image>();

        // Game HUD
        ui.Game = UI("Game", canvas.transform);
        Transform game = ui.Game.transform;
        ui.ScoreText = Txt("Score", game, "0.00%");
        ui.GameBestBarshadow = Img("GameBestBarshadow", game, sprite);
        ui.GameBestBar = Img("GameBestBar", game, sprite);
        // Both bars of the best-score gauge start empty.
        ui.GameBestBarshadow.fillAmount = ui.GameBestBar.fillAmount = 0f;
        ui.KillText = Txt("Kills", game, "Kills: 0");
        GameObject ranking = UI("Ranking", game);
        ui.RankingTexts = new List<Text>();
        // Five rank lines start empty, so Screen leaves them out until the ranking fills them.
        for (int i = 1; i <= 5; i++) ui.RankingTexts.Add(Txt("Rank" + i, ranking.transform, ""));
        ui.FeedbackText = Txt("Feedback", game, "");
        // The feedback text is hidden, and the whole HUD below stays hidden until a game starts.
        ui.FeedbackText.gameObject.SetActive(false);
        ui.Game.SetActive(false);

        // Game over
        ui.GameOver = UI("GameOver", canvas.transform);
        Transform over = ui.GameOver.transform;
        ui.GameOverTitleText = Txt("Title", over, "");
        ui.GameOverScoreText = Txt("Score", over, "");
        ui.GameOverKillsText = Txt("Kills", over, "");
        ui.GameOverBestText = Txt("Best", over, "");
        ui.GameOverCoinsText = Txt("Coins", over, "");
        // Continue leaves the game-over screen through UIManager.Home.
        ButtonUI("Continue", over, sprite, () => UIManager.Instance.Home());
        ui.GameOver.SetActive(false);

        // RV panel
        GameObject rv = UI("RVPanel", canvas.transform, typeof(RVPanel));
        ui.RVPanel = rv.GetComponent<RVPanel>();
        ui.RVPanel.references.FillHeart = Img("FillHeart", rv.transform, sprite);
        ui.RVPanel.references.TimeText = Txt("Time", rv.transform, "5");
        // Revive and NoThanks both go through the GameManager instance.
        ButtonUI("Revive", rv.transform, sprite, () => GameManager.instance.ShowRewardedVideo());
        ButtonUI("NoThanks", rv.transform, sprite, () => GameManager.instance.DismissRewardedVideo());
        rv.SetActive(false);

        // Maps screen
        ui.MapsScreen = UI("MapsScreen", canvas.transform);
        // Same name as the skins screen's Back; Press finds whichever screen is active.
        ButtonUI("Back", ui.MapsScreen.transform, sprite, () => UIManager.Instance.Home());
        ui.LevelSlotsParent = UI("Slots", ui.MapsScreen.transform).transform;
        ui.LevelSlotPrefab = p.LevelSlot;
        ui.MapsScreen.SetActive(false);

        // Skins screen
        ui.SkinsScreen = UI("SkinsScreen", canvas.transform);
        ButtonUI("Back", ui.SkinsScreen.transform, sprite, () => UIManager.Instance.Home());
        ui.SkinSlotsParent = UI("Slots", ui.SkinsScreen.transform).transform;
        ui.SkinSlotPrefab = p.SkinSlot;
        ui.SkinsScreen.SetActive(false);

        ui.VictoryFX = UI("VictoryFX", canvas.transform, typeof(Image));
        ui.VictoryFX.SetActive(false);

        GameObject banner = UI("Banner", canvas.transform);
        // The banner background sits in its own Banner object under the canvas.
        UI("BannerBackground", banner.transform, typeof(Image), typeof(BannerBackground));

        return noAdsBar;
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A GameObject under parent; components are added once it is there (so nothing awakes early).</summary>
    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        // worldPositionStays false keeps the new object's local transform as created, whatever the
        // parent's transform.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // Created with a RectTransform from the start, unlike Go, whose objects would fail the
        // RectTransform cast used for the settings bar.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static Image Img(string name, Transform parent, Sprite sprite)
    {
        Image image = UI(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Text Txt(string name, Transform parent, string text)
    {
        Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Button ButtonUI(string name, Transform parent, Sprite sprite, UnityEngine.Events.UnityAction onClick)
    {
        // Each button gets its own Image with the shared sprite.
        GameObject go = UI(name, parent, typeof(Image), typeof(Button));
        go.GetComponent<Image>().sprite = sprite;
        Button b = go.GetComponent<Button>();
        // The listener is added in code, so it is called by the onClick.Invoke in Press.
        b.onClick.AddListener(onClick);
        return b;
    }
}
