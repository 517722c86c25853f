using System;
using System.Collections;
using System.Globalization;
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
            System.DateTime last = GetLastTime().Date.AddDays(1);
            
            // Counts when the stored time is on the day before today, and starts again from 0 after
            // a day without any check. Every check rewrites that time, so an immediate repeat call
            // never counts twice.
            if(last == now.Date)
            {
                AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, 1);
            }
            else if(last < now.Date)
            {
                AchievementManager.instance.IncrementPersistentData(AchievementKeys.ConsecutiveDays, -AchievementManager.instance.GetData(AchievementKeys.ConsecutiveDays));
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
        // Written and parsed back in the invariant culture, so a change of the device's locale reads the same time.
        PlayerPrefs.SetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
    }
    private System.DateTime GetLastTime()
    {
        return System.DateTime.Parse(PlayerPrefs.GetString(PLAYER_PREFS_LAST_CONNECTION, System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
    }
}
