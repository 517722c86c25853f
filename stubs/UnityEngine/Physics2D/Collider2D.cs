// Stand-in for the Unity engine's 2D physics: Collider2D, CircleCollider2D, EdgeCollider2D, PolygonCollider2D.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] internal bool m_IsTrigger;
        [NonSerialized] internal readonly int id;
        [NonSerialized] int _version = 1, _builtVersion;
        [NonSerialized] Shape2D _shape;
        [NonSerialized] Vector3 _pos, _scale;
        [NonSerialized] Quaternion _rot;

        public Collider2D() { id = Physics2D.Register(this); }

        /// <summary>As in Unity, the contacts of a destroyed collider end at once, both sides still whole.</summary>
        protected internal override void OnObjectDestroying() { Physics2D.EndContacts(this); }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>The Rigidbody2D on this GameObject or its nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                if (gameObject == null) return null;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>Whether the world-space point lies in the collider.</summary>
        public bool OverlapPoint(Vector2 point) { return Live && Shape.Contains(point.x, point.y); }

        internal bool Live { get { return this != null && gameObject != null && enabled && gameObject.activeInHierarchy; } }

        internal void Changed() { _version++; }

        /// <summary>World-space shape, rebuilt when the points or the transform change.</summary>
        internal Shape2D Shape
        {
            get
            {
                Transform t = transform;
                Vector3 p = t.position, s = t.lossyScale;
                Quaternion q = t.rotation;
                if (_shape == null || _builtVersion != _version || !Same(p, _pos) || !Same(s, _scale)
                    || q.x != _rot.x || q.y != _rot.y || q.z != _rot.z || q.w != _rot.w)
                {
                    _shape = Build(t, s);
                    _builtVersion = _version; _pos = p; _scale = s; _rot = q;
                }
                return _shape;
            }
        }

        static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

        internal virtual Shape2D Build(Transform t, Vector3 lossyScale)
        {
            return new Shape2D(new float[0][], new float[0][], false, false, 0f);
        }

        internal static Shape2D Chains(Transform t, Vector2[][] paths, bool closed, bool region, float radius)
        {
            float[][] xs = new float[paths.Length][], ys = new float[paths.Length][];
            for (int c = 0; c < paths.Length; c++)
            {
                Vector2[] path = paths[c] ?? new Vector2[0];
                xs[c] = new float[path.Length]; ys[c] = new float[path.Length];
                for (int i = 0; i < path.Length; i++)
                {
                    Vector3 w = t.TransformPoint(new Vector3(path[i].x, path[i].y, 0f));
                    xs[c][i] = w.x; ys[c][i] = w.y;
                }
            }
            return new Shape2D(xs, ys, closed, region, radius);
        }

        internal static Vector2[] Copy(Vector2[] points) { return points == null ? new Vector2[0] : (Vector2[])points.Clone(); }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] internal float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; Changed(); } }

        internal override Shape2D Build(Transform t, Vector3 s)
        {
            // The centre is always the transform's position, because this stub has no offset. In
            // Unity, a CircleCollider2D's offset moves the circle away from the transform.
            Vector3 c = t.position;
            float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new Shape2D(new[] { new[] { c.x } }, new[] { new[] { c.y } }, false, false, r);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] internal Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        [SerializeField] internal float m_EdgeRadius;

        /// <summary>The chain's points in the object's space (a copy).</summary>
        public Vector2[] points { get { return Copy(m_Points); } set { m_Points = Copy(value); Changed(); } }
        public float edgeRadius { get { return m_EdgeRadius; } set { m_EdgeRadius = value; Changed(); } }

        internal override Shape2D Build(Transform t, Vector3 s) { return Chains(t, new[] { m_Points }, false, false, m_EdgeRadius); }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] internal Vector2[][] m_Paths = { new Vector2[0] };

        /// <summary>Path 0.</summary>
        public Vector2[] points
        {
            get { return GetPath(0); }
            set { if (m_Paths.Length == 0) pathCount = 1; SetPath(0, value); }
        }

        public int pathCount
        {
            get { return m_Paths.Length; }
            set
            {
                Vector2[][] paths = new Vector2[Math.Max(0, value)][];
                for (int i = 0; i < paths.Length; i++) paths[i] = i < m_Paths.Length ? m_Paths[i] : new Vector2[0];
                m_Paths = paths;
                Changed();
            }
        }

        public Vector2[] GetPath(int index)
        {
            if (index < 0 || index >= m_Paths.Length) throw new ArgumentOutOfRangeException(nameof(index), "Path " + index + " does not exist.");
            return Copy(m_Paths[index]);
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index < 0 || index >= m_Paths.Length) throw new ArgumentOutOfRangeException(nameof(index), "Path " + index + " does not exist; set pathCount first.");
            m_Paths[index] = Copy(points);
            Changed();
        }

        internal override Shape2D Build(Transform t, Vector3 s) { return Chains(t, m_Paths, true, true, 0f); }
    }
}
