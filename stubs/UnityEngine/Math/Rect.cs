// Stand-in for the Unity engine: Rect.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Equals(Rect o) => x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height);
        public override bool Equals(object obj) => obj is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);

        public override string ToString() => "(x:" + x.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ", y:" + y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ", width:" + width.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ", height:" + height.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + ")";
    }
}
