// Stand-in for the Unity engine: Renderer and MeshRenderer (material ownership, property blocks).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [NonSerialized] private bool _ownsMaterial;
        [NonSerialized] private MaterialPropertyBlock _block;

        public Material sharedMaterial { get => m_Material; set { m_Material = value; _ownsMaterial = false; } }

        // Unity's rule: the first read gives this renderer its own copy of the shared material
        // (or a new default material), which later reads return.
        public Material material
        {
            get
            {
                if (_ownsMaterial && m_Material != null) return m_Material;
                Material m = m_Material != null ? new Material(m_Material) : new Material();
                m.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                m_Material = m;
                _ownsMaterial = true;
                return m;
            }
            set { m_Material = value; _ownsMaterial = true; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (_block != null) _block.CopyTo(properties); else properties.Clear();
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { _block = null; return; }
            _block = new MaterialPropertyBlock();
            properties.CopyTo(_block);
        }
    }

    public class MeshRenderer : Renderer { }
}
