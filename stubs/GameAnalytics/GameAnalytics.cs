// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): events are printed to standard error, not sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        static bool _initialized;

        static GameAnalytics()
        {
            Engine.OnReset += () => _initialized = false;
        }

        public static void Initialize()
        {
            // Only a flag is set and a line logged here; no game or secret keys are read from
            // settings and nothing is ever sent.
            _initialized = true;
            Debug.Log("[GameAnalytics] initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score, IDictionary<string, object> fields = null) =>
            Send($"progression {status}:{progression01} score {score}", fields);

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, IDictionary<string, object> fields = null) =>
            Send($"progression {status}:{progression01}", fields);

        public static void NewDesignEvent(string eventName, IDictionary<string, object> fields = null) =>
            Send("design " + eventName, fields);

        // As the SDK does, events sent before Initialize are dropped with a warning.
        static void Send(string text, IDictionary<string, object> fields)
        {
            if (fields != null && fields.Count > 0)
                text += " {" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}";
            if (_initialized) Debug.Log("[GameAnalytics] " + text);
            else Debug.LogWarning("[GameAnalytics] not initialized, event dropped: " + text);
        }
    }
}
