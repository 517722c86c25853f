// Stand-in for TextMesh Pro: TMP_FontAsset, a font asset (only referenced, never read).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }
}
