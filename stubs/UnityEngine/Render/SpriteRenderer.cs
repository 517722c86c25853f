// Stand-in for the Unity engine: SpriteRenderer.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color { get => m_Color; set => m_Color = value; }
    }
}
