// Stand-in for the Unity engine: Material (its colour properties and render queue).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        int _renderQueue = 2000;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            _renderQueue = source._renderQueue;
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public int renderQueue { get => _renderQueue; set => _renderQueue = value; }

        // An unset colour reads as (0, 0, 0, 0), as on a material without that property.
        public Color GetColor(string name) => _colors.TryGetValue(name, out Color c) ? c : default(Color);

        public void SetColor(string name, Color value) { _colors[name] = value; }

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy._colors = new Dictionary<string, Color>(_colors);
            return copy;
        }
    }
}
