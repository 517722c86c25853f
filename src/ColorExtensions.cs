using UnityEngine;

public static class ColorExtensions
{
    /// <summary>
    /// The same colour with alpha a.
    /// </summary>
    public static Color SetAlpha(this Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }
}
