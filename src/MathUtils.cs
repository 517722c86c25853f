using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small geometry helpers.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// The area enclosed by the outline (shoelace formula), always positive.
    /// </summary>
    public static float GetPolygonSurface(List<Vector2> points)
    {
        if (points == null || points.Count < 3) return 0f;

        double sum = 0;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            sum += (double)points[j].x * points[i].y - (double)points[i].x * points[j].y;
        return (float)System.Math.Abs(sum * 0.5);
    }
}
