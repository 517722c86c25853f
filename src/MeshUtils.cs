using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mesh area and point-in-polygon tests (even-odd rule) on 2D outlines.
/// </summary>
public static class MeshUtils
{
    /// <summary>
    /// How close to the outline a point counts as lying on it.
    /// </summary>
    private const float EdgeEpsilon = 0.001f;

    /// <summary>
    /// The sum of the areas of the mesh's triangles, whatever their winding.
    /// </summary>
    public static float GetMeshArea(Mesh mesh)
    {
        if (mesh == null) return 0f;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        if (vertices == null || triangles == null) return 0f;

        double area = 0;
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
            area += Vector3.Cross(b - a, c - a).magnitude * 0.5;
        }
        return (float)area;
    }

    /// <summary>
    /// Even-odd test: a ray from the point crosses the outline an odd number of times.
    /// </summary>
    public static bool IsPointInside(Vector2 point, List<Vector2> polygon)
    {
        if (polygon == null || polygon.Count < 3) return false;

        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 a = polygon[i], b = polygon[j];
            if ((a.y > point.y) != (b.y > point.y)
                && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                inside = !inside;
        }
        return inside;
    }

    /// <summary>
    /// As IsPointInside, but with skipEdges a point lying on the outline counts as outside.
    /// </summary>
    public static bool IsPointInsideSkipEdges(Vector2 point, List<Vector2> polygon, bool skipEdges)
    {
        if (skipEdges && IsPointOnOutline(point, polygon)) return false;
        return IsPointInside(point, polygon);
    }

    /// <summary>
    /// True when every point lies inside the polygon; with skipEdges the points lying on its
    /// outline are not tested.
    /// </summary>
    public static bool IsPointInsideSkipEdges(List<Vector2> points, List<Vector2> polygon, bool skipEdges)
    {
        foreach (Vector2 point in points)
        {
            if (skipEdges && IsPointOnOutline(point, polygon)) continue;
            if (!IsPointInside(point, polygon)) return false;
        }
        return true;
    }

    private static bool IsPointOnOutline(Vector2 point, List<Vector2> polygon)
    {
        if (polygon == null) return false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 a = polygon[j], ab = polygon[i] - a;
            float len2 = ab.x * ab.x + ab.y * ab.y;
            float t = len2 > 0f ? System.Math.Max(0f, System.Math.Min(1f, ((point.x - a.x) * ab.x + (point.y - a.y) * ab.y) / len2)) : 0f;
            float dx = a.x + ab.x * t - point.x, dy = a.y + ab.y * t - point.y;
            if (dx * dx + dy * dy <= EdgeEpsilon * EdgeEpsilon) return true;
        }
        return false;
    }
}
