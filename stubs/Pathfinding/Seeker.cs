// Stand-in for the A* pathfinding library: Seeker (path requests), Path (the result) and OnPathDelegate.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Seeker : MonoBehaviour
    {
        /// <summary>Searches the scanned grid at once and hands the result to the callback before returning.</summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            AstarPath astar = AstarPath.active;
            GridGraph graph = astar != null ? astar.data.gridGraph : null;
            Path p = graph != null ? graph.Search(start, end) : new Path { error = true };
            if (callback != null) callback(p);
            return p;
        }
    }

    public class Path
    {
        /// <summary>True when no walkable route was found or no graph was scanned (vectorPath is then empty).</summary>
        public bool error;
        /// <summary>The start point, the centres of the nodes after the start node, then the end point.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        /// <summary>Paths are computed synchronously by StartPath, so there is nothing left to wait for.</summary>
        public void BlockUntilCalculated() { }
    }
}
