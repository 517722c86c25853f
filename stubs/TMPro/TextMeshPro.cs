// Stand-in for TextMesh Pro: the 3D text component TextMeshPro (text, color, font); nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private Color m_fontColor = Color.white;
        [SerializeField] private TMP_FontAsset m_fontAsset;

        public string text { get => m_text; set => m_text = value; }
        public Color color { get => m_fontColor; set => m_fontColor = value; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
    }
}
