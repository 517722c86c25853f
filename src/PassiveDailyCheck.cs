using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the ConsecutiveDays counter by storing the last active time in PlayerPrefs.
/// </summary>
public class PassiveDailyCheck : MonoBehaviour
{
    // Constants ✼
    public const string PLAYER_PREFS_LAST_CONNECTION = "LastConnection";

    // Functions ✼
    IEnumerator Start()
    {
        // Delays the first check past startup; AchievementManager.instance must be set by then.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        CheckDailyReward();
    }

    /// <summary>
    /// On the very first run there is no stored time, so this only records one.
    /// </summary>
    public void CheckDailyReward()
    {
        if (PlayerPrefs.HasKey(PLAYER_PREFS_LAST_CONNECTION))
        {
            System.DateTime now = System.DateTime.UtcNow;
            System.DateTime last = GetLastTime().AddDays(1);
            
            // Counts only when more than 24 hours have passed since the stored time. Every check
            // rewrites that time, so an immediate repeat call never counts twice.
            if(last < now)
            {
                AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, 1);
            }
        }

        SetLastTimeAsNow();
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if(isFocus)
            CheckDailyReward();
    }

    private void OnApplicationPause(bool paused)
    {
        if(!paused)
            CheckDailyReward();
    }

    private void OnApplicationQuit()
    {
        SetLastTimeAsNow();
    }

    private void SetLastTimeAsNow()
    {
        // Written and parsed back with the current culture's default date format.
        PlayerPrefs.SetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString());
    }
    private System.DateTime GetLastTime()
    {
        return System.DateTime.Parse(PlayerPrefs.GetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString()));
    }
}
