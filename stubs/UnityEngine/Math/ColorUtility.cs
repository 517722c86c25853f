// Stand-in for the Unity engine: ColorUtility.
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        // "#RGB", "#RGBA", "#RRGGBB" or "#RRGGBBAA"; alpha 1 when not given.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            // A colour name such as "red" fails here for lack of a '#', while Unity also accepts a
            // set of named colours.
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
            string h = htmlString.Substring(1);
            if (h.Length == 3 || h.Length == 4)
            {
                var sb = new System.Text.StringBuilder();
                foreach (char ch in h) sb.Append(ch).Append(ch);
                h = sb.ToString();
            }
            if (h.Length != 6 && h.Length != 8) return false;
            if (!uint.TryParse(h, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) return false;
            if (h.Length == 6) v = (v << 8) | 0xFF;
            color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }

        public static string ToHtmlStringRGB(Color color) => Byte(color.r) + Byte(color.g) + Byte(color.b);

        static string Byte(float f) => ((int)System.Math.Round(Mathf.Clamp01(f) * 255f)).ToString("X2");
    }
}
