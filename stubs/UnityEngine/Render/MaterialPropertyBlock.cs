// Stand-in for the Unity engine: MaterialPropertyBlock.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colours only; Unity's block also holds floats and textures.
    /// </summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { colors[name] = value; }

        public void Clear() { colors.Clear(); }

        internal void CopyTo(MaterialPropertyBlock dest)
        {
            dest.colors.Clear();
            foreach (var pair in colors) dest.colors[pair.Key] = pair.Value;
        }
    }
}
