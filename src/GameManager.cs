/*
 * Runs the core game session: it reads saved best score, coins and vibration setting at startup,
 * applies zoom, speed and frame-rate presets, and starts a round through Play or PlayInMap. Each
 * Update it spawns bots until the target count is reached, steps 2D physics manually and applies
 * queued pathfinding graph updates one frame late. When a round ends, OnGameOver reports results,
 * and SetBestScore saves records either globally or per map level through MapsManager. Coins, the
 * rewarded-video revive and the camera zoom that follows the local player (ID 1) are also handled
 * here, mostly by calling UIManager and ZoneManager.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using Pathfinding;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Key for the best score outside map mode; MapsManager also reads it when no level is
    /// selected.
    /// </summary>
    public static string PLAYER_PREFS_BEST_SCORE = "PLAYER_PREFS_BEST_SCORE";
    private static string PLAYER_PREFS_VIBRATION = "PLAYER_PREFS_VIBRATION";

    /// <summary>
    /// Set in Awake with no duplicate check, so a later GameManager replaces the earlier one.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Becomes true three end-of-frames after Start, through GameStart.
    /// </summary>
    [HideInInspector]
    public bool IsStarted;

    private float _bestScore;

    private int _coins;

    private bool _isMapsGame;
    private bool _isMultiGame;
    private bool _vibrations = true;

    private Camera _cam;
    public Transform Background;
    public GameObject dot;

    public bool Vibrations {
        get {
            return _vibrations;
        }
    }
    public int Coins {
        get {
            return _coins;
        }
    }
    public bool IsMapsGame {
        get {
            return _isMapsGame;
        }
    }
    public bool IsMultiGame {
        get {
            return _isMultiGame;
        }
        set {
            _isMultiGame = value;
        }
    }

    private bool _hideUI;
    private bool _hidePlayer;
    private bool _hidePseudos;
    private bool _forceCrownOnPlayer;
    private bool _crownDisabled;

    public bool HideUI
    {
        get { return _hideUI; }
        set { _hideUI = value; }
    }
    public bool HidePlayer
    {
        get { return _hidePlayer; }
        set { _hidePlayer = value; }
    }
    public bool HidePseudos
    {
        get { return _hidePseudos; }
        set { _hidePseudos = value; }
    }
    public bool ForceCrownOnPlayer
    {
        get { return _forceCrownOnPlayer; }
        set { _forceCrownOnPlayer = value; }
    }
    public bool CrownDisabled
    {
        get { return _crownDisabled; }
        set { _crownDisabled = value; }
    }

    private bool _unlockSkins;
    private bool _enableMaps;
    private bool _enablePokedex;
    private bool _enableNewZoom;
    private bool _enableBanner;
    private bool _enableSpeed;
    private bool _enableMediumSpeed;
    private bool _enableLowFPS;
    private bool _enableSlowTailBurn;
    private bool _enableFeedbacks;
    private bool _enableLevelKill;
    private bool _enableLevelZone;
    private bool _enableSkins;
    private bool _enableAchievements;
    private bool _enableCoins;
    private bool _enableNewHome;
    private bool _enableAntiSuicide;
    private bool _enableNewCutAlgo;

    public bool UnlockSkins {
        get { return true; }
        set { _unlockSkins = value; }
    }
    public bool EnableMaps {
        get { return _enableMaps; }
        set { _enableMaps = value; }
    }
    public bool EnablePokedex
    {
        get { return _enablePokedex; }
        set { _enablePokedex = value; }
    }
    public bool EnableNewZoom
    {
        get { return _enableNewZoom; }
        set { _enableNewZoom = value; }
    }
    public bool EnableBanner
    {
        get { return _enableBanner; }
        set { _enableBanner = value; }
    }
    public bool EnableSpeed
    {
        get { return _enableSpeed; }
        set { _enableSpeed = value; }
    }
    public bool EnableMediumSpeed
    {
        get { return _enableMediumSpeed; }
        set { _enableMediumSpeed = value; }
    }
    public bool EnableLowFPS
    {
        get { return _enableLowFPS; }
        set { _enableLowFPS = value; }
    }
    public bool EnableSlowTailBurn
    {
        get { return _enableSlowTailBurn; }
        set { _enableSlowTailBurn = value; }
    }
    public bool EnableFeedbacks
    {
        get { return _enableFeedbacks; }
        set { _enableFeedbacks = value; }
    }
    public bool EnableLevelKill
    {
        get { return _enableLevelKill; }
        set { _enableLevelKill = value; }
    }
    public bool EnableLevelZone
    {
        get { return _enableLevelZone; }
        set { _enableLevelZone = value; }
    }
    public bool EnableSkins
    {
        get { return _enableSkins; }
        set { _enableSkins = value; }
    }
    public bool EnableAchievements
    {
        // Reads false during a map game whatever the stored flag says.
        get { return _enableAchievements && !_isMapsGame; }
        set { _enableAchievements = value; }
    }
    public bool EnableCoins
    {
        get { return _enableCoins; }
        set { _enableCoins = value; }
    }
    public bool EnableNewHome
    {
        get { return _enableNewHome; }
        set { _enableNewHome = value; }
    }
    public bool EnableAntiSuicide
    {
        get { return _enableAntiSuicide; }
        set { _enableAntiSuicide = value; }
    }
    public bool EnableNewCutAlgo
    {
        get { return _enableNewCutAlgo; }
        set { _enableNewCutAlgo = value; }
    }


    /// <summary>
    /// Bounds queued by AddAstarRecalculation wait here for one Update, then move to
    /// _AstarRecalculation and are applied on the following Update.
    /// </summary>
    private List<Bounds> _AstarRecalculationDelayedFrame = new List<Bounds>();
    private List<Bounds> _AstarRecalculation = new List<Bounds>();

    public float BestScore
    {
        get { return _bestScore; }
    }
    /// <summary>
    /// These defaults are overwritten in Start by SetZoomValues and SetSpeedValues.
    /// </summary>
    public float CameraMinSize = 20;
    public float CameraMaxSize = 30;
    public float PlayerSpeed = 10;
    public float IASpeed = 10;
    public float PlayerRotationSpeed = 8;
    public float IARotationSpeed = 4;
    /// <summary>
    /// Target player count outside map mode; SpawnBotIfNecessary compares against it.
    /// </summary>
    public int NbPlayers = 14;

    int _framerate = 60;

    private void Awake()
    {
        instance = this;
        GameAnalytics.Initialize();
        _cam = Camera.main;
        // Coins are persisted under the "COINS" key and rewritten on every add or spend.
        _coins = PlayerPrefs.GetInt("COINS", 0);
    }

    IEnumerator DegradeFrameRate()
    {
        yield return new WaitForSeconds(2);
        Screen.SetResolution(1920, 1080, false);
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 5;
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("PREMIUM : " + DalmevanSauce.IsPremium());
        // SetSpeedValues iterates ZoneManager.instance.Players, so ZoneManager must already be set
        // up at this point.
        SetZoomValues();
        StartCoroutine(GameStart());
        SetSpeedValues();
        SetFPS();
        _bestScore = PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_SCORE, 0);
        // Vibration defaults to on when nothing has been saved yet.
        _vibrations = PlayerPrefsX.GetBool(PLAYER_PREFS_VIBRATION, true);
        UIManager.Instance.SetBestScore(_bestScore);
        UIManager.Instance.UpdateCoins(_coins);
        UIManager.Instance.Home();
        UIManager.Instance.SetNewHome();
        _enableBanner = true;
        DalmevanSauce.ShowBanner(null);
    }

    public void SetZoomValues()
    {
        if (EnableNewZoom)
        {
            // The new-zoom preset gives a tighter range: 15 to 20 instead of 20 to 30.
            CameraMinSize = 15;
            CameraMaxSize = 20;
        }
        else
        {
            CameraMinSize = 20;
            CameraMaxSize = 30;
        }
    }

    public void SetSpeedValues()
    {
        // EnableSpeed takes precedence over EnableMediumSpeed; with neither set, the defaults are
        // 10 for movement and 4 for bot rotation.
        if (EnableSpeed)
        {
            PlayerSpeed = 15;
            IASpeed = 15;
            PlayerRotationSpeed = 8;
            IARotationSpeed = 8;
        }
        else if (EnableMediumSpeed)
        {
            PlayerSpeed = 12.5f;
            IASpeed = 12.5f;
            PlayerRotationSpeed = 8;
            IARotationSpeed = 6;
        }
        else
        {
            PlayerSpeed = 10;
            IASpeed = 10;
            PlayerRotationSpeed = 8;
            IARotationSpeed = 4;
        }

        // Players already spawned cache their speed, so each one is told to refresh after a preset
        // change.
        foreach (Player player in ZoneManager.instance.Players)
            player.UpdateSpeed();
    }

    public void SetFPS()
    {
        if (EnableLowFPS)
            _framerate = 30;
        else
            _framerate = 60;

        // Frame rate is 30 when EnableLowFPS is set, otherwise 60.
        Application.targetFrameRate = _framerate;
    }

    private void Update()
    {
        // Runs every frame but spawns no more than one bot per frame.
        SpawnBotIfNecessary();
        // 2D physics is stepped here by hand, once per frame with the frame's delta time.
        Physics2D.Simulate(Time.deltaTime);

        // Applies the bounds queued on the previous Update, then promotes this frame's queued
        // bounds, so each bound is applied one Update after it was promoted.
        foreach (Bounds b in _AstarRecalculation)
            AstarPath.active.UpdateGraphs(b);

        _AstarRecalculation.Clear();

        if (_AstarRecalculationDelayedFrame.Count > 0) {
            _AstarRecalculation.AddRange(_AstarRecalculationDelayedFrame);
            _AstarRecalculationDelayedFrame.Clear();
        }
    }

    IEnumerator GameStart()
    {
        // Waits three end-of-frames before marking the game as started.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        IsStarted = true;
    }

    public void PlayInMap()
    {
        _isMapsGame = true;

        Play(true);
    }

    public void Play(bool inMap = false)
    {
        // A normal game that follows a map game clears the level; SetCurrentLevel(-1) regenerates
        // the playground and kills every player before the flag is reset.
        if (!inMap && _isMapsGame)
        {
            MapsManager.Instance.SetCurrentLevel(-1);
            _isMapsGame = false;
        }
        UIManager.Instance.ShowGame();
        // The whole pathfinding graph is rescanned before the player spawns.
        AstarPath.active.Scan(null);

        // Each round starts fully zoomed in; AdaptCamera widens the view later.
        _cam.orthographicSize = CameraMinSize;
        _cam.GetComponent<FollowTarget>().enabled = true;

        ZoneManager.instance.SpawnPlayer(false);

        DalmevanSauce.OnGameStarted();
    }

    void PlayDelayed()
    {
        ZoneManager.instance.SpawnPlayer(false);
    }

    public void OnGameOver(int score, int kill)
    {
        if (_isMapsGame)
        {
            Dictionary<string, object> extraParams = new Dictionary<string, object>();
            extraParams["Level"] = MapsManager.Instance.GetCurrentLevel().m_Order;
            extraParams["Score"] = score;
            extraParams["Kill"] = kill;

            DalmevanSauce.OnGameFinished(true, score, extraParams);

            // Per-level game counts use the level's m_Order as the key suffix, and SetBestScore
            // reads the same key.
            int nb = PlayerPrefs.GetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + MapsManager.Instance.GetCurrentLevel().m_Order, 0);
            nb++;
            PlayerPrefs.SetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + MapsManager.Instance.GetCurrentLevel().m_Order, nb);
        }
        else
        {
            DalmevanSauce.OnGameFinished(score);
        }
    }

    /// <summary>
    /// Outside multiplayer, this spawns one bot whenever the required count minus current players
    /// minus one is still positive. For example, NbPlayers 14 with 10 players present gives 3, so
    /// one bot spawns this frame.
    /// </summary>
    private void SpawnBotIfNecessary()
    {
        if (_isMultiGame)
            return;

        int nbPlayersNeeded = 0;
        if (_isMapsGame)
            nbPlayersNeeded = Mathf.Max(0, MapsManager.Instance.GetCurrentLevel().m_PlayerCount - ZoneManager.instance.GetNbPlayers() - 1);
        else
            nbPlayersNeeded = Mathf.Max(0, NbPlayers - ZoneManager.instance.GetNbPlayers() - 1);
        if (nbPlayersNeeded > 0)
            ZoneManager.instance.SpawnPlayer(true);
    }

    public void SetBestScore(float newBest)
    {
        _bestScore = newBest;
        // In map mode the unlock check runs before the new best is saved for the level, and the
        // global best-score key is left untouched.
        if (_isMapsGame)
        {
            if (MapsManager.Instance.CheckNextLevelUnlock(newBest))
            {
                Dictionary<string, object> extraParams = new Dictionary<string, object>();
                extraParams["Level"] = MapsManager.Instance.GetCurrentLevel().m_Order;
                extraParams["GameCount"] = PlayerPrefs.GetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + MapsManager.Instance.GetCurrentLevel().m_Order, 0);
                DalmevanSauce.TrackCustomEvent("Level_Success", extraParams);

                MapsManager.Instance.UnlockNextLevel();
            }
            // Saves the best together with the current colours of the in-game best bar and its
            // shadow, so they can be shown later for this level.
            MapsManager.Instance.SetBestForCurrentLevel(newBest, UIManager.Instance.references.GameBestBar.color, UIManager.Instance.references.GameBestBarshadow.color);
        }
        else
        {
            PlayerPrefs.SetFloat(PLAYER_PREFS_BEST_SCORE, _bestScore);
            UIManager.Instance.SetBestScore(_bestScore);
        }
    }

    public void UpdateBestScoreForLevel()
    {
        // Takes the level's saved best, or the global best when no level is selected.
        _bestScore = MapsManager.Instance.GetBestForCurrentLevel();
    }

    /// <summary>
    /// Zoom follows the local player's zone percentage. With min 20, max 30 and zone 50, the value
    /// is 20 + 30 × 0.5 = 35, which is capped to 30 and then floored plus 0.01 to give 30.01, with
    /// a background scale of 4.5 × 30.01 / 20 ≈ 6.75.
    /// </summary>
    public void AdaptCamera()
    {
        Player p = ZoneManager.instance.GetPlayerByID(1);
        if (p != null)
        {
            float zone = p.ZonePercent;

            float min = this.CameraMinSize;
            float max = this.CameraMaxSize;
            float zoneRange = this.CameraMaxSize;
            
            float desiredOrthoSize = min + (zoneRange * (zone / 100));

            // In level modes there is no upper cap; size is at least min + 0.75 per level above 1,
            // so level 5 with min 20 gives 23.
            if (EnableLevelKill || EnableLevelZone)
            {
                float levelSize = min + (0.75f * (ZoneManager.instance.GetPlayerByID(1).Level - 1));
                desiredOrthoSize = Mathf.Max(desiredOrthoSize, levelSize);
            }
            else
            {
                desiredOrthoSize = Mathf.Min(max, desiredOrthoSize);
            }
            desiredOrthoSize = Mathf.Floor(desiredOrthoSize) + 0.01f;

            _cam.DOOrthoSize(desiredOrthoSize, 0.5f);
            // The background scale tracks the camera size, keeping 4.5 at a size of 20.
            Background.DOScale(4.5f * desiredOrthoSize / 20, 0.5f);
        }
    }

    /// <summary>
    /// Bounds are not applied immediately; see the two queues used in Update.
    /// </summary>
    public void AddAstarRecalculation(Bounds b)
    {
        _AstarRecalculationDelayedFrame.Add(b);
    }

    /// <summary>
    /// Declining the revive kills the local player and closes the panel.
    /// </summary>
    public void DismissRewardedVideo()
    {
        Player p = ZoneManager.instance.GetPlayerByID(1);
        if (p != null)
        {
            p.KillPlayer(true, false);
        }

        UIManager.Instance.HideRvPanel();
    }

    public void ShowRewardedVideo()
    {
        UIManager.Instance.HideRvPanel();
        DalmevanSauce.ShowRewardedVideo(OnRewardedVideo);
    }

    /// <summary>
    /// A successful video respawns the local player and counts a revive achievement; a failed one
    /// kills the player as if declined.
    /// </summary>
    public void OnRewardedVideo(bool success)
    {
        Player p = ZoneManager.instance.GetPlayerByID(1);
        if (success)
        {
            p.Respawn();
            AchievementManager.instance.IncrementPersistentData(AchievementKeys.Revive, 1);
        }
        else
        {
            p.KillPlayer(true, false);
        }
    }

    /// <summary>
    /// Shows the game-over screen after a delay in seconds, without a completion callback.
    /// </summary>
    public void CallDelayedGameOver(float delay, bool drawing)
    {
        StartCoroutine(CallGameOver(delay, drawing));
    }

    IEnumerator CallGameOver(float delay, bool drawing)
    {
        yield return new WaitForSeconds(delay);
        UIManager.Instance.ShowGameOver(drawing, null);
    }

    public Color GetBackgroundColor(string key)
    {
        return Background.GetComponent<Renderer>().material.GetColor(key);
    }

    public void SetBackgroundColor(string key, Color color)
    {
        Background.GetComponent<Renderer>().material.SetColor(key, color);
    }

    /// <summary>
    /// Toggles vibration, saves it and returns the new value.
    /// </summary>
    public bool SetVibration()
    {
        if (_vibrations)
        {
            _vibrations = false;
            PlayerPrefsX.SetBool(PLAYER_PREFS_VIBRATION, _vibrations);
        }
        else
        {
            _vibrations = true;
            PlayerPrefsX.SetBool(PLAYER_PREFS_VIBRATION, _vibrations);
        }
        return _vibrations;
    }

    /// <summary>
    /// Does nothing while coins are disabled.
    /// </summary>
    public void AddCoins(int nb)
    {
        if (_enableCoins)
        {
            _coins += nb;
            PlayerPrefs.SetInt("COINS", _coins);
            UIManager.Instance.UpdateCoins(_coins);
        }
    }

    /// <summary>
    /// Always false while coins are disabled.
    /// </summary>
    public bool CanSpendCoin(int nb)
    {
        if (!_enableCoins)
            return false;

        return _coins >= nb;
    }

    public void SpendCoins(int nb)
    {
        if (_enableCoins && CanSpendCoin(nb))
        {
            _coins -= nb;
            PlayerPrefs.SetInt("COINS", _coins);
            UIManager.Instance.UpdateCoins(_coins);
        }
    }

    public int GetCoinsRewardFromScore(float score)
    {
        // Rounds to the nearest coin, so a score of 3.46 gives 35.
        return Mathf.RoundToInt(score * 10);
    }

    public int GetCoinsRewardFromKill(int kill)
    {
        return kill * 10;
    }
}
