using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map of the maps mode: its outline (x/z plane), players, unlock threshold and icon.
/// </summary>
public class MapDatas : ScriptableObject
{
    public int m_Order;
    public int m_PlayerCount;
    /// <summary>
    /// Coverage (percent) of this map that unlocks the next one; it needs m_UnlockValue + 1.
    /// </summary>
    public int m_UnlockValue;
    /// <summary>
    /// The outline in the x/z plane (y is ignored).
    /// </summary>
    public List<Vector3> m_Points = new List<Vector3>();
    /// <summary>
    /// One per point: the outline's direction there, so the walls fall outside.
    /// </summary>
    public List<Vector3> m_Directions = new List<Vector3>();
    public float m_ScaleFactor;
    public float m_ScreenSize;
    public Sprite m_LevelIcon;
    public bool m_Unlocked;
}
