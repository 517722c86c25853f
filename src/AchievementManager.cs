using System.Collections.Generic;
using UnityEngine;

public enum AchievementKeys
{
    Kill,
    Multikill,
    Revive,
    GameScore,
    PacificScore,
    SecondsOutsideZone,
    ConsecutiveDays,
    Kingslayer
}

/// <summary>
/// Holds the achievement counters (saved in PlayerPrefs, or held for this run) and rewards each
/// achievement under it once, when it becomes valid. Nothing changes while
/// GameManager.EnableAchievements is false.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    private const string PLAYER_PREFS_DATA = "ACHIEVEMENT_";
    private const string PLAYER_PREFS_DONE = "ACHIEVEMENT_DONE_";

    public static AchievementManager instance;

    private Dictionary<AchievementKeys, int> _temporaryData = new Dictionary<AchievementKeys, int>();

    void Awake()
    {
        instance = this;
    }

    private bool Enabled
    {
        get { return GameManager.instance != null && GameManager.instance.EnableAchievements; }
    }

    /// <summary>
    /// Saves value when it is larger than the saved one.
    /// </summary>
    public void SetPersistentData(AchievementKeys key, int value)
    {
        if (!Enabled)
            return;

        if (value > GetPersistentData(key))
            PlayerPrefs.SetInt(PLAYER_PREFS_DATA + key, value);

        CheckAchievements();
    }

    public void IncrementPersistentData(AchievementKeys key, int amount)
    {
        if (!Enabled)
            return;

        PlayerPrefs.SetInt(PLAYER_PREFS_DATA + key, GetPersistentData(key) + amount);

        CheckAchievements();
    }

    /// <summary>
    /// Holds value in memory for this run; it hides the saved value of that key.
    /// </summary>
    public void SetTemporaryData(AchievementKeys key, int value)
    {
        if (!Enabled)
            return;

        _temporaryData[key] = value;

        CheckAchievements();
    }

    public int GetData(AchievementKeys key)
    {
        int value;
        if (_temporaryData.TryGetValue(key, out value))
            return value;

        return GetPersistentData(key);
    }

    private int GetPersistentData(AchievementKeys key)
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_DATA + key, 0);
    }

    /// <summary>
    /// Rewards, once, each achievement that has become valid.
    /// </summary>
    private void CheckAchievements()
    {
        foreach (Achievement achievement in GetComponentsInChildren<Achievement>(true))
        {
            string doneKey = PLAYER_PREFS_DONE + achievement.GetType().Name;

            if (PlayerPrefsX.GetBool(doneKey, false) || !achievement.IsValid())
                continue;

            PlayerPrefsX.SetBool(doneKey, true);
            achievement.OnValidation();
        }
    }
}
