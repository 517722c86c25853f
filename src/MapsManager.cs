/*
 * Holds the map levels sorted by m_Order and tracks the selected index, with -1 meaning no level.
 * Saved per-level bests, bar colours and unlock flags live in PlayerPrefs keyed by that index.
 * Selecting a level refreshes GameManager's best score, regenerates the playground and kills all
 * players.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MapsManager : MonoBehaviour
{
    [System.Serializable]
    public class EditorReferences
    {
        public List<MapDatas> Levels;
    }

    private static string PLAYER_PREFS_BEST_FOR_LEVEL = "PLAYER_PREFS_BEST_FOR_LEVEL_";
    private static string PLAYER_PREFS_UNLOCKED_LEVEL = "PLAYER_PREFS_UNLOCKED_LEVEL_";
    private static string PLAYER_PREFS_COLOR_FOR_LEVEL = "PLAYER_PREFS_COLOR_FOR_LEVEL";
    private static string PLAYER_PREFS_COLORSHADOW_FOR_LEVEL = "PLAYER_PREFS_COLORSHADOW_FOR_LEVEL";
    private static string PLAYER_PREFS_LAST_UNLOCKED_LEVEL = "PLAYER_PREFS_LAST_UNLOCKED_LEVEL";

    public static MapsManager Instance;
    public MapDatas NextLevel;

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private int _currentLevel = -1;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Sorting here makes a list index equal to a level's rank by m_Order; every key in
            // this class uses that index.
            references.Levels.Sort((MapDatas l1, MapDatas l2) =>
            {
                return l1.m_Order.CompareTo(l2.m_Order);
            });

            _currentLevel = -1;
        }
    }

	// Use this for initialization
	void Start ()
    {

	}

    public MapDatas GetCurrentLevel()
    {
        // Callers must handle null when no level is selected.
        if (_currentLevel == -1)
            return null;

        return references.Levels[_currentLevel];
    }

    public void SetCurrentLevel(int level)
    {
        // Reselecting the current level does nothing, so players are not killed again.
        if (level == _currentLevel)
            return;

        _currentLevel = level;

        GameManager.instance.UpdateBestScoreForLevel();
        Playground.Instance.GenerateNewLevel();

        foreach (Player player in ZoneManager.instance.Players)
            player.Die(true);
    }

    public List<MapDatas> GetLevelList()
    {
        return references.Levels;
    }

    public void SetBestForCurrentLevel(float best, Color color, Color colorShadow)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel, best);
        // Colours are stored as RGB hex without a '#', which is why the readers below add one
        // before parsing.
        PlayerPrefs.SetString(PLAYER_PREFS_COLOR_FOR_LEVEL + _currentLevel, ColorUtility.ToHtmlStringRGB(color));
        PlayerPrefs.SetString(PLAYER_PREFS_COLORSHADOW_FOR_LEVEL + _currentLevel, ColorUtility.ToHtmlStringRGB(colorShadow));
    }

    public float GetBestForCurrentLevel()
    {
        if (_currentLevel == -1)
            return PlayerPrefs.GetFloat(GameManager.PLAYER_PREFS_BEST_SCORE, 0);

        return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel);
    }

    public float GetBestForLevel(int index)
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + index);
    }

    public Color GetBestColorForLevel(int index)
    {
        Color color = Color.white;
        string colorString = PlayerPrefs.GetString(PLAYER_PREFS_COLOR_FOR_LEVEL + index);
        colorString = "#" + colorString;
        ColorUtility.TryParseHtmlString(colorString, out color);
        return color;
    }

    public Color GetBestColorShadowForLevel(int index)
    {
        Color color = Color.white;
        string colorString = PlayerPrefs.GetString(PLAYER_PREFS_COLORSHADOW_FOR_LEVEL + index);
        colorString = "#" + colorString;
        ColorUtility.TryParseHtmlString(colorString, out color);
        return color;
    }

    public float GetCurrentMapSizeScreen()
    {
        return GetCurrentLevel().m_ScreenSize;
    }

    public bool CheckNextLevelUnlock(float best)
    {
        if (IsNextLevelUnlocked())
            return false;

        // The best must reach the unlock value plus one; with an unlock value of 20, a best of
        // 20.5 fails and 21 passes.
        if (best < GetCurrentLevel().m_UnlockValue + 1)
            return false;

        return true;
    }

    public bool IsNextLevelUnlocked()
    {
        // Only the presence of the key counts, not its stored value.
        return PlayerPrefs.HasKey(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1));
    }

    public void UnlockNextLevel()
    {
        // On the last level nothing is unlocked or recorded.
        if (_currentLevel + 1 < references.Levels.Count)
        {
            NextLevel = references.Levels[_currentLevel + 1];
            PlayerPrefs.SetInt(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1), 1);
            PlayerPrefs.SetInt(PLAYER_PREFS_LAST_UNLOCKED_LEVEL, _currentLevel + 1);
        }
    }

    public int LastUnlockLevel()
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_LAST_UNLOCKED_LEVEL, 0);
    }

    public void SelectNextLevel()
    {
        SetCurrentLevel(_currentLevel + 1);
    }

    /// <summary>
    /// Unlike SetCurrentLevel(-1), this clears the selection without regenerating the level or
    /// killing players.
    /// </summary>
    public void Reset()
    {
        _currentLevel = -1;
    }
}
