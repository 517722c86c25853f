using UnityEngine;

namespace Dalmevan.Sauce.Internal.GDPR
{
    public static class DalmevanGDPR
    {
        // The player's saved answer (1 yes, 0 no); a person may edit it in the saved PlayerPrefs.
        private const string ADS_CONSENT_KEY = "DalmevanGdprAdsConsent";

        public static bool IsGdprApplicable() => DalmevanSauce.Settings != null && DalmevanSauce.Settings.GdprApplicable;

        public static bool HasAdsConsent() => PlayerPrefs.GetInt(ADS_CONSENT_KEY, 1) != 0;
    }
}
