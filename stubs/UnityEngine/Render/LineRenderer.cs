// Stand-in for the Unity engine: LineRenderer (its points and colours).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        // A new LineRenderer has Unity's two default points.
        [SerializeField] private Vector3[] m_Positions = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        // A larger count keeps the points there are and adds zero points; a smaller one drops the tail.
        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return m_Positions[index];
        }

        // Copies as many points as both hold; returns how many were copied.
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

        // Sets the first points; the count stays as it is, as in Unity.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }
}
