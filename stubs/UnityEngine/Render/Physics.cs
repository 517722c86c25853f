// Stand-in for the Unity engine: 3D physics (Physics, RaycastHit, Collider, BoxCollider, MeshCollider). No 3D collider is ever hit.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // The game's world is 2D; its 3D colliders are plain components that rays never meet.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            new RaycastHit[0];
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private bool m_Fitted;

        // Unity fits a box added next to a mesh to the mesh's bounds; here that happens on first use.
        public Vector3 size { get { Fit(); return m_Size; } set { m_Fitted = true; m_Size = value; } }
        public Vector3 center { get { Fit(); return m_Center; } set { m_Fitted = true; m_Center = value; } }

        void Fit()
        {
            if (m_Fitted) return;
            m_Fitted = true;
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf == null || mf.sharedMesh == null) return;
            m_Size = mf.sharedMesh.bounds.size;
            m_Center = mf.sharedMesh.bounds.center;
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField] private Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }
}
