using UnityEngine;

namespace Dalmevan.Sauce.Internal.IAP
{
    /// <summary>Whether the player bought no-ads; kept in PlayerPrefs across runs.</summary>
    public static class DalmevanPremium
    {
        private const string PREMIUM_KEY = "DalmevanPremium";

        public static bool IsPremium() => PlayerPrefs.GetInt(PREMIUM_KEY, 0) == 1;

        public static void Enable()
        {
            PlayerPrefs.SetInt(PREMIUM_KEY, 1);
            PlayerPrefs.Save();
        }
    }
}
