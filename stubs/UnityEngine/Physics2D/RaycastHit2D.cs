// Stand-in for the Unity engine's 2D physics: RaycastHit2D (query result) and Collision2D.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        Collider2D _collider;
        Vector2 _point;
        float _distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { _collider = collider; _point = point; _distance = distance; }

        /// <summary>The collider hit; null on a miss.</summary>
        public Collider2D collider { get { return _collider; } }
        /// <summary>World point where the query met the collider (its start when it began inside).</summary>
        public Vector2 point { get { return _point; } }
        public float distance { get { return _distance; } }
    }

    /// <summary>Contact data of a solid collision; the game only names it in a handler that the stand-in never calls
    /// (solid bodies are stopped by walls without collision messages).</summary>
    public class Collision2D { }
}
