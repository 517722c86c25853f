// Stand-in for the Unity engine's 2D physics: a collider's world-space shape and its overlap and ray tests.
using System;

namespace UnityEngine
{
    /// <summary>Chains of world points thickened by a radius; polygons add the area their closed
    /// paths enclose by the even-odd rule. A circle is one point with a radius.</summary>
    internal sealed class Shape2D
    {
        internal readonly float[][] xs, ys;
        internal readonly bool closed, region;
        internal readonly float r;
        internal readonly float minX, minY, maxX, maxY;   // bounds, radius included

        internal Shape2D(float[][] xs, float[][] ys, bool closed, bool region, float r)
        {
            this.xs = xs; this.ys = ys; this.closed = closed; this.region = region; this.r = r;
            minX = minY = float.PositiveInfinity; maxX = maxY = float.NegativeInfinity;
            for (int c = 0; c < xs.Length; c++)
                for (int i = 0; i < xs[c].Length; i++)
                {
                    minX = Math.Min(minX, xs[c][i]); maxX = Math.Max(maxX, xs[c][i]);
                    minY = Math.Min(minY, ys[c][i]); maxY = Math.Max(maxY, ys[c][i]);
                }
            minX -= r; minY -= r; maxX += r; maxY += r;
        }

        int SegCount(int c)
        {
            int n = xs[c].Length;
            return n <= 1 ? n : closed ? n : n - 1;
        }

        void Seg(int c, int k, out float ax, out float ay, out float bx, out float by)
        {
            float[] x = xs[c], y = ys[c];
            int k2 = k + 1 < x.Length ? k + 1 : 0;
            ax = x[k]; ay = y[k]; bx = x[k2]; by = y[k2];
        }

        bool FirstPoint(out float x, out float y)
        {
            for (int c = 0; c < xs.Length; c++)
                if (xs[c].Length > 0) { x = xs[c][0]; y = ys[c][0]; return true; }
            x = y = 0; return false;
        }

        /// <summary>Inside the area enclosed by the paths (even-odd over all of them).</summary>
        internal bool InsideRegion(float px, float py)
        {
            if (!region) return false;
            bool inside = false;
            for (int c = 0; c < xs.Length; c++)
            {
                float[] x = xs[c], y = ys[c];
                int n = x.Length;
                if (n < 3) continue;
                for (int i = 0, j = n - 1; i < n; j = i++)
                    if ((y[i] > py) != (y[j] > py) && px < (x[j] - x[i]) * (py - y[i]) / (y[j] - y[i]) + x[i])
                        inside = !inside;
            }
            return inside;
        }

        internal bool Contains(float px, float py)
        {
            if (px < minX || px > maxX || py < minY || py > maxY) return false;
            if (InsideRegion(px, py)) return true;
            if (r <= 0f) return false;
            float r2 = r * r;
            for (int c = 0; c < xs.Length; c++)
                for (int k = 0, n = SegCount(c); k < n; k++)
                {
                    Seg(c, k, out float ax, out float ay, out float bx, out float by);
                    if (PointSeg2(px, py, ax, ay, bx, by) < r2) return true;
                }
            return false;
        }

        internal static bool Overlaps(Shape2D a, Shape2D b)
        {
            if (a.maxX < b.minX || b.maxX < a.minX || a.maxY < b.minY || b.maxY < a.minY) return false;
            float rr = a.r + b.r, rr2 = rr * rr;
            for (int c = 0; c < a.xs.Length; c++)
                for (int k = 0, n = a.SegCount(c); k < n; k++)
                {
                    a.Seg(c, k, out float ax, out float ay, out float bx, out float by);
                    float sx0 = Math.Min(ax, bx) - rr, sx1 = Math.Max(ax, bx) + rr, sy0 = Math.Min(ay, by) - rr, sy1 = Math.Max(ay, by) + rr;
                    if (sx1 < b.minX || sx0 > b.maxX || sy1 < b.minY || sy0 > b.maxY) continue;
                    for (int d = 0; d < b.xs.Length; d++)
                        for (int m = 0, nb = b.SegCount(d); m < nb; m++)
                        {
                            b.Seg(d, m, out float cx, out float cy, out float dx, out float dy);
                            if (Math.Max(cx, dx) < sx0 || Math.Min(cx, dx) > sx1 || Math.Max(cy, dy) < sy0 || Math.Min(cy, dy) > sy1) continue;
                            float d2 = SegSeg2(ax, ay, bx, by, cx, cy, dx, dy);
                            if (d2 < rr2 || d2 == 0f) return true;
                        }
                }
            // No boundaries touch: one shape can still lie wholly inside the other's area.
            if (b.region && a.FirstPoint(out float px, out float py) && b.InsideRegion(px, py)) return true;
            if (a.region && b.FirstPoint(out px, out py) && a.InsideRegion(px, py)) return true;
            return false;
        }

        /// <summary>Distance along the ray (unit direction) to where it enters the shape, 0 when it
        /// starts inside, -1 when it misses within maxDist.</summary>
        internal float Raycast(float ox, float oy, float dx, float dy, float maxDist)
        {
            float ex = ox + dx * maxDist, ey = oy + dy * maxDist;
            if (Math.Max(ox, ex) < minX || Math.Min(ox, ex) > maxX || Math.Max(oy, ey) < minY || Math.Min(oy, ey) > maxY) return -1f;
            if (Contains(ox, oy)) return 0f;
            float best = float.PositiveInfinity;
            for (int c = 0; c < xs.Length; c++)
                for (int k = 0, n = SegCount(c); k < n; k++)
                {
                    Seg(c, k, out float ax, out float ay, out float bx, out float by);
                    if (Math.Max(ax, bx) + r < Math.Min(ox, ex) || Math.Min(ax, bx) - r > Math.Max(ox, ex)
                        || Math.Max(ay, by) + r < Math.Min(oy, ey) || Math.Min(ay, by) - r > Math.Max(oy, ey)) continue;
                    if (r <= 0f) { best = Math.Min(best, RaySeg(ox, oy, dx, dy, maxDist, ax, ay, bx, by)); continue; }
                    // A capsule: entering it means crossing an end circle or one of the two sides.
                    best = Math.Min(best, RayCircle(ox, oy, dx, dy, ax, ay, r));
                    best = Math.Min(best, RayCircle(ox, oy, dx, dy, bx, by, r));
                    float lx = bx - ax, ly = by - ay, len = (float)Math.Sqrt(lx * lx + ly * ly);
                    if (len <= 0f) continue;
                    float nx = -ly / len * r, ny = lx / len * r;
                    best = Math.Min(best, RaySeg(ox, oy, dx, dy, maxDist, ax + nx, ay + ny, bx + nx, by + ny));
                    best = Math.Min(best, RaySeg(ox, oy, dx, dy, maxDist, ax - nx, ay - ny, bx - nx, by - ny));
                }
            return best <= maxDist ? best : -1f;
        }

        static float RaySeg(float ox, float oy, float dx, float dy, float maxDist, float ax, float ay, float bx, float by)
        {
            float ex = bx - ax, ey = by - ay, denom = dx * ey - dy * ex;
            if (Math.Abs(denom) < 1e-12f) return float.PositiveInfinity;
            float wx = ax - ox, wy = ay - oy;
            float t = (wx * ey - wy * ex) / denom, u = (wx * dy - wy * dx) / denom;
            return t >= 0f && t <= maxDist && u >= 0f && u <= 1f ? t : float.PositiveInfinity;
        }

        static float RayCircle(float ox, float oy, float dx, float dy, float cx, float cy, float r)
        {
            float fx = ox - cx, fy = oy - cy, b = fx * dx + fy * dy, c = fx * fx + fy * fy - r * r;
            float disc = b * b - c;
            if (disc < 0f) return float.PositiveInfinity;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0f ? t : float.PositiveInfinity;
        }

        internal static float PointSeg2(float px, float py, float ax, float ay, float bx, float by)
        {
            float vx = bx - ax, vy = by - ay, len2 = vx * vx + vy * vy;
            float t = len2 > 0f ? ((px - ax) * vx + (py - ay) * vy) / len2 : 0f;
            t = t < 0f ? 0f : t > 1f ? 1f : t;
            float qx = ax + t * vx - px, qy = ay + t * vy - py;
            return qx * qx + qy * qy;
        }

        static float SegSeg2(float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy)
        {
            float d1 = Cross(bx - ax, by - ay, cx - ax, cy - ay), d2 = Cross(bx - ax, by - ay, dx - ax, dy - ay);
            float d3 = Cross(dx - cx, dy - cy, ax - cx, ay - cy), d4 = Cross(dx - cx, dy - cy, bx - cx, by - cy);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return 0f;
            return Math.Min(Math.Min(PointSeg2(ax, ay, cx, cy, dx, dy), PointSeg2(bx, by, cx, cy, dx, dy)),
                            Math.Min(PointSeg2(cx, cy, ax, ay, bx, by), PointSeg2(dx, dy, ax, ay, bx, by)));
        }

        static float Cross(float ax, float ay, float bx, float by) { return ax * by - ay * bx; }
    }
}
