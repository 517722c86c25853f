// Stand-in for the Unity engine: ParticleSystem (play state and the colour-over-lifetime module; no particles are simulated).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_ColorOverLifetimeEnabled;
        [SerializeField] private MinMaxGradient m_ColorOverLifetime = new MinMaxGradient(Color.white);
        [NonSerialized] private bool _playing;

        public void Play(bool withChildren = true) => SetPlaying(true, withChildren);
        public void Stop(bool withChildren = true) => SetPlaying(false, withChildren);

        void SetPlaying(bool playing, bool withChildren)
        {
            if (!withChildren) { _playing = playing; return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps._playing = playing;
        }

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        // A handle on the system: writes through it change the system, as in Unity.
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem _system;
            internal ColorOverLifetimeModule(ParticleSystem system) { _system = system; }

            public bool enabled
            {
                get => _system.m_ColorOverLifetimeEnabled;
                set => _system.m_ColorOverLifetimeEnabled = value;
            }

            public MinMaxGradient color
            {
                get => _system.m_ColorOverLifetime;
                set => _system.m_ColorOverLifetime = value.Copy();
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Gradient m_Gradient;
            [SerializeField] private Color m_Color;

            public MinMaxGradient(Gradient gradient) { m_Gradient = gradient; m_Color = Color.white; }
            public MinMaxGradient(Color color) { m_Gradient = null; m_Color = color; }

            // The system keeps its own copy of a gradient, so later edits to the caller's one do not reach it.
            internal MinMaxGradient Copy()
            {
                if (m_Gradient == null) return this;
                var g = new Gradient();
                g.SetKeys(m_Gradient.colorKeys, m_Gradient.alphaKeys);
                return new MinMaxGradient(g);
            }

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
