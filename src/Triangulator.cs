using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ear clipping of a 2D outline into triangle indices (into the given points). Triangles come out
/// clockwise (normal along -z). Robust to repeated and collinear points and to self-crossing
/// outlines: when no ear is found it clips a vertex anyway, so it always ends.
/// The "job" form computes at once; UpdateJobStatus then hands the result over.
/// </summary>
public class Triangulator
{
    private Vector2[] m_points = new Vector2[0];

    public bool isTriangulating;
    public int[] indexes = new int[0];

    private int[] _jobResult;

    public Triangulator() { }

    public Triangulator(Vector2[] points)
    {
        m_points = points ?? new Vector2[0];
    }

    public int[] Triangulate()
    {
        return Triangulate(m_points);
    }

    public void TriangulateWithJob(Vector2[] points)
    {
        m_points = points ?? new Vector2[0];
        isTriangulating = true;
        _jobResult = Triangulate(m_points);
    }

    /// <summary>
    /// True once the job has finished (at once here: it was computed when started); the result is
    /// then in indexes and isTriangulating is false.
    /// </summary>
    public bool UpdateJobStatus(bool wait = false)
    {
        if (isTriangulating)
        {
            indexes = _jobResult ?? new int[0];
            _jobResult = null;
            isTriangulating = false;
        }
        return true;
    }

    private const double Eps = 1e-9;

    private static double Cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return ((double)b.x - a.x) * ((double)c.y - a.y) - ((double)b.y - a.y) * ((double)c.x - a.x);
    }

    private static bool Same(Vector2 a, Vector2 b)
    {
        return Mathf.Abs(a.x - b.x) < 1e-6f && Mathf.Abs(a.y - b.y) < 1e-6f;
    }

    private static int[] Triangulate(Vector2[] pts)
    {
        List<int> result = new List<int>();
        int n = pts.Length;
        if (n < 3) return result.ToArray();

        // Drop consecutive repeated points (the first point is kept).
        List<int> v = new List<int>(n);
        for (int i = 0; i < n; i++)
            if (v.Count == 0 || !Same(pts[v[v.Count - 1]], pts[i])) v.Add(i);
        while (v.Count > 1 && Same(pts[v[v.Count - 1]], pts[v[0]])) v.RemoveAt(v.Count - 1);
        if (v.Count < 3) return result.ToArray();

        // Work counter-clockwise.
        double area = 0;
        for (int i = 0, j = v.Count - 1; i < v.Count; j = i++)
            area += (double)pts[v[j]].x * pts[v[i]].y - (double)pts[v[i]].x * pts[v[j]].y;
        if (area < 0) v.Reverse();

        // Past this many ear tests (a tangled outline) any convex vertex is clipped, which bounds
        // the work.
        long budget = 64L * v.Count + 2000;
        int fails = 0;
        int k = 0;
        while (v.Count > 3)
        {
            int count = v.Count;
            if (k >= count) k = 0;
            int ia = v[(k + count - 1) % count], ib = v[k], ic = v[(k + 1) % count];

            if (--budget > 0 ? IsEar(pts, v, ia, ib, ic) : Cross(pts[ia], pts[ib], pts[ic]) > Eps)
            {
                Emit(result, pts, ia, ib, ic);
                v.RemoveAt(k);
                fails = 0;
                continue;
            }

            k++;
            if (++fails < count) continue;

            // A full turn without an ear: clip the most convex vertex anyway.
            int best = 0;
            double bestCross = double.NegativeInfinity;
            for (int i = 0; i < count; i++)
            {
                double c = Cross(pts[v[(i + count - 1) % count]], pts[v[i]], pts[v[(i + 1) % count]]);
                if (c > bestCross) { bestCross = c; best = i; }
            }
            Emit(result, pts, v[(best + count - 1) % count], v[best], v[(best + 1) % count]);
            v.RemoveAt(best);
            k = best;
            fails = 0;
        }

        Emit(result, pts, v[0], v[1], v[2]);
        return result.ToArray();
    }

    private static bool IsEar(Vector2[] pts, List<int> v, int ia, int ib, int ic)
    {
        Vector2 a = pts[ia], b = pts[ib], c = pts[ic];
        if (Cross(a, b, c) <= Eps) return false;

        for (int i = 0; i < v.Count; i++)
        {
            int ip = v[i];
            if (ip == ia || ip == ib || ip == ic) continue;
            Vector2 p = pts[ip];
            if (Same(p, a) || Same(p, b) || Same(p, c)) continue;
            // A vertex on the triangle's border blocks it too (the outline may go on from there).
            if (Cross(a, b, p) >= -Eps && Cross(b, c, p) >= -Eps && Cross(c, a, p) >= -Eps) return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the triangle clockwise; a flat one is left out.
    /// </summary>
    private static void Emit(List<int> result, Vector2[] pts, int ia, int ib, int ic)
    {
        double c = Cross(pts[ia], pts[ib], pts[ic]);
        if (c > Eps) { result.Add(ia); result.Add(ic); result.Add(ib); }
        else if (c < -Eps) { result.Add(ia); result.Add(ib); result.Add(ic); }
    }
}
