// Stand-in for the Unity engine: MeshFilter.
using System;

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private bool _ownsMesh;

        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; _ownsMesh = false; } }

        // Unity's rule: the first read gives this filter its own mesh, a copy of the shared one
        // (so prefab clones never write into one mesh together), or a new mesh when none is set.
        public Mesh mesh
        {
            get
            {
                if (_ownsMesh && m_Mesh != null) return m_Mesh;
                if (m_Mesh == null) m_Mesh = new Mesh();
                else
                {
                    string n = m_Mesh.name;
                    m_Mesh = (Mesh)m_Mesh.CloneAsset();
                    m_Mesh.name = n + " Instance";
                }
                _ownsMesh = true;
                return m_Mesh;
            }
            set { m_Mesh = value; _ownsMesh = true; }
        }
    }
}
