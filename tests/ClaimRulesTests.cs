/*
 * Checks the geometry a claim rests on. Triangulator's indices, from a direct call and from the
 * job form, are built into a Mesh whose area MeshUtils measures. The point-in-polygon tests are
 * checked with edges counted and with edges skipped. Playground's share of the arena is checked at
 * half the arena and at twice it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The geometry a claim rests on: triangulation, inside tests, areas, the share.</summary>
public class ClaimRulesTests
{
    /// <summary>
    /// Builds a Mesh from the outline at z = 0 with the triangulator's indices and measures its
    /// area.
    /// </summary>
    static float TriangulatedArea(Vector2[] outline)
    {
        int[] tris = new Triangulator(outline).Triangulate();
        Assert.Equal(0, tris.Length % 3);
        Mesh mesh = new Mesh();
        mesh.vertices = outline.Select(p => (Vector3)p).ToArray();
        // Vertices must be set first: the Mesh triangles setter checks each index against the
        // current vertex count and drops the whole array if any index is out of range.
        mesh.triangles = tris;
        return MeshUtils.GetMeshArea(mesh);
    }

    [Fact]
    public void TriangulationCoversAwkwardOutlines()
    {
        // A concave L in both windings, with a repeated and a collinear point.
        var l = new List<Vector2> { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 0), new Vector2(4, 1), new Vector2(1, 1),
            new Vector2(1, 3), new Vector2(0, 3), new Vector2(0, 1.5f) };
        // The L is a 4 by 1 strip plus a 1 by 2 column on its left end: 4 + 2 = 6, despite the
        // repeated (4, 0) and the collinear (0, 1.5).
        Assert.Equal(6f, MathUtils.GetPolygonSurface(l), 3);
        Assert.Equal(6f, TriangulatedArea(l.ToArray()), 3);
        // The reversed winding must give the same area.
        l.Reverse();
        Assert.Equal(6f, TriangulatedArea(l.ToArray()), 3);

        // A trail that crosses itself, and points all on one line: it ends.
        Vector2[] bowtie = { new Vector2(0, 0), new Vector2(2, 2), new Vector2(2, 0), new Vector2(0, 2) };
        // Four points make at most two triangles, which is six indices.
        Assert.True(new Triangulator(bowtie).Triangulate().Length <= 6);
        Vector2[] line = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0) };
        // Points that all lie on one line enclose nothing.
        Assert.Equal(0f, TriangulatedArea(line), 3);

        // The job form gives the same triangles.
        Triangulator job = new Triangulator();
        // The list was reversed above, so this compares both forms on the reversed L.
        job.TriangulateWithJob(l.ToArray());
        Assert.True(job.UpdateJobStatus(true));
        Assert.False(job.isTriangulating);
        Assert.Equal(new Triangulator(l.ToArray()).Triangulate(), job.indexes);
    }

    [Fact]
    public void InsideTestsFollowTheEdgeRule()
    {
        var square = new List<Vector2> { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 4), new Vector2(0, 4) };
        Assert.True(MeshUtils.IsPointInside(new Vector2(2, 2), square));
        Assert.False(MeshUtils.IsPointInside(new Vector2(5, 2), square));

        Vector2 onEdge = new Vector2(4, 2);
        // (4, 2) lies on the right edge and counts as outside once edges are skipped, while (3.9,
        // 2) just inside still counts.
        Assert.False(MeshUtils.IsPointInsideSkipEdges(onEdge, square, true));
        Assert.True(MeshUtils.IsPointInsideSkipEdges(new Vector2(3.9f, 2), square, true));

        var cut = new List<Vector2> { new Vector2(0, 1), new Vector2(2, 1), new Vector2(4, 1) };
        // Although a lone edge point fails above, this path with both ends on the square's edges
        // passes. Adding (6, 1), which lies outside, makes it fail.
        Assert.True(MeshUtils.IsPointInsideSkipEdges(cut, square, true));
        cut.Add(new Vector2(6, 1));
        Assert.False(MeshUtils.IsPointInsideSkipEdges(cut, square, true));
    }

    [Fact]
    public void ShareIsTheAreaAgainstTheArena()
    {
        Play.Boot(bots: false);
        // The test takes the arena to be a disc of radius 100.
        float arena = Mathf.PI * 100f * 100f;
        Assert.InRange(Playground.Instance.GetPercent(arena / 2f), 50.4f, 50.6f);
        // Twice the arena gives exactly 100, so the share is capped.
        Assert.Equal(100f, Playground.Instance.GetPercent(arena * 2f));
    }
}
