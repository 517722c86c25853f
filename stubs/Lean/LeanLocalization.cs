// Stand-in for Lean Localization: LeanLocalization.CurrentLanguage ("English" unless set; back to it on Engine.Reset).
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization
    {
        public static string CurrentLanguage { get; set; } = "English";

        static LeanLocalization() { Engine.OnReset += () => CurrentLanguage = "English"; }
    }
}
