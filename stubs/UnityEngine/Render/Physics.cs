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
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;
        [SerializeField] private bool m_Fitted;

        // Unity fits a box added next to a mesh to the mesh's bounds; here that happens on first use.
        public Vector3 size { get { Fit(); return m_Size; } set { m_Fitted = true; m_Size = value; } }

        void Fit()
        {
            if (m_Fitted) return;
            m_Fitted = true;
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf == null || mf.sharedMesh == null) return;
            m_Size = mf.sharedMesh.bounds.size;
        }
    }

    public class MeshCollider : Collider { }
}
