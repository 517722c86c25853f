// Stand-in for the Unity engine's 2D physics: Rigidbody2D (moved by Physics2D.Simulate).
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] internal bool m_IsKinematic;
        [SerializeField] internal float m_GravityScale = 1f;
        [NonSerialized] Vector2 _velocity;
        [NonSerialized] float _angularVelocity;

        public Rigidbody2D() { Physics2D.Register(this); }

        public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }
        /// <summary>Degrees per second around z.</summary>
        public float angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }
        /// <summary>A kinematic body is not moved by Simulate; it still takes part in trigger contacts.</summary>
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        /// <summary>Kept for the game; the stand-in applies no gravity (the game's bodies use 0 or are kinematic).</summary>
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }

        internal bool Live { get { return this != null && gameObject != null && gameObject.activeInHierarchy; } }
    }
}
