namespace Dalmevan.Sauce.Internal
{
    /// <summary>What DalmevanSauce.Initialize is set up with.</summary>
    public class DalmevanSettings
    {
        public string IronSourceAndroidAppKey;
        // The A/B-testing cohort of this player (stands for the testing server's answer).
        public string Cohort;
        public string PrivacyPolicyUrl;
        public bool GdprApplicable;
    }
}
