/*
 * Writes to the Unity console with the tag in brackets, e.g. "[DalmevanAds] ad network ready".
 */
using UnityEngine;

namespace Dalmevan.Sauce.Internal
{
    public static class DalmevanLog
    {
        public static void Log(string tag, string text) => Debug.Log($"[{tag}] {text}");
    }
}
