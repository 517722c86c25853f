/*
 * Holds a serializable update interval alongside internal Update, OnEnable and OnDisable hooks,
 * plus a nested per-graph settings type that receives recalculated tiles; every method body shown
 * runs no code.
 */
using System;
using UnityEngine;

namespace Pathfinding
{
    [Serializable]
    public class NavmeshUpdates
    {
        public float updateInterval;
        public NavmeshUpdates()
        {
        }
        internal void Update()
        {
        }
        internal void OnEnable()
        {
        }
        internal void OnDisable()
        {
        }
        internal class NavmeshUpdateSettings
        {
            public NavmeshUpdateSettings(NavmeshBase graph)
            {
            }
            /// <summary>
            /// Receives the tiles after recalculation, but the empty body leaves the array
            /// untouched.
            /// </summary>
            public void OnRecalculatedTiles(NavmeshTile[] tiles)
            {
            }
        }
    }
}
