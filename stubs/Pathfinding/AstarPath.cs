// Stand-in for the A* pathfinding library: AstarPath (the scene's pathfinder, global namespace as in the library) and AstarData.
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
    /// <summary>The pathfinder of the scene, set when it awakes.</summary>
    public static AstarPath active;

    public AstarData data = new AstarData();

    static AstarPath() { UnityEngine.Engine.OnReset += () => active = null; }

    void Awake() { active = this; }

    void OnDestroy() { if (ReferenceEquals(active, this)) active = null; }

    /// <summary>Recomputes every node of the given graph, or of all graphs when null.</summary>
    public void Scan(NavGraph graphToScan = null)
    {
        if (graphToScan != null) graphToScan.Scan();
        else foreach (NavGraph g in data.graphs) if (g != null) g.Scan();
    }

    /// <summary>Recomputes the nodes whose centre lies inside the bounds (x/y).</summary>
    public void UpdateGraphs(Bounds bounds)
    {
        foreach (NavGraph g in data.graphs) if (g != null) g.UpdateArea(bounds);
    }
}

namespace Pathfinding
{
    public class AstarData
    {
        public GridGraph gridGraph = new GridGraph();
        internal NavGraph[] graphs { get { return new NavGraph[] { gridGraph }; } }
    }
}
