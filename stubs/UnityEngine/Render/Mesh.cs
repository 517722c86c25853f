// Stand-in for the Unity engine: Mesh (geometry data only; nothing is drawn).
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector3[] _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        Color[] _colors = new Color[0];
        int[] _triangles = new int[0];
        Bounds _bounds;

        public Mesh() { }

        // Getters and setters copy, as Unity's do.
        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set
            {
                Vector3[] v = value ?? new Vector3[0];
                if (v.Length != _vertices.Length)
                {
                    // Unity resizes the other vertex channels with the vertex array.
                    if (_normals.Length > 0) Array.Resize(ref _normals, v.Length);
                    if (_uv.Length > 0) Array.Resize(ref _uv, v.Length);
                    if (_colors.Length > 0) Array.Resize(ref _colors, v.Length);
                }
                _vertices = (Vector3[])v.Clone();
            }
        }

        public int[] triangles
        {
            get => (int[])_triangles.Clone();
            set
            {
                int[] t = value ?? new int[0];
                if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
                foreach (int i in t)
                    if (i < 0 || i >= _vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                _triangles = (int[])t.Clone();
            }
        }

        public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => SetChannel(ref _normals, value, "normals"); }
        public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => SetChannel(ref _uv, value, "uv"); }
        public Color[] colors { get => (Color[])_colors.Clone(); set => SetChannel(ref _colors, value, "colors"); }

        // A channel must be empty or match the vertex count; otherwise Unity logs and ignores it.
        void SetChannel<T>(ref T[] channel, T[] value, string what)
        {
            T[] v = value ?? new T[0];
            if (v.Length != 0 && v.Length != _vertices.Length)
            {
                Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return;
            }
            channel = (T[])v.Clone();
        }

        public Bounds bounds { get => _bounds; set => _bounds = value; }

        public void Clear(bool keepVertexLayout = true)
        {
            _vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _colors = new Color[0];
            _triangles = new int[0];
            _bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { _bounds = default(Bounds); return; }
            Vector3 lo = _vertices[0], hi = _vertices[0];
            foreach (Vector3 v in _vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            Bounds b = default(Bounds);
            b.SetMinMax(lo, hi);
            _bounds = b;
        }

        // Each vertex gets the normalized sum of its faces' normals, a face's normal being
        // Cross(b - a, c - a) normalized. A vertex in no face gets zero.
        public void RecalculateNormals()
        {
            var sum = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int ia = _triangles[i], ib = _triangles[i + 1], ic = _triangles[i + 2];
                Vector3 a = _vertices[ia];
                Vector3 n = Vector3.Cross(_vertices[ib] - a, _vertices[ic] - a).normalized;
                sum[ia] += n; sum[ib] += n; sum[ic] += n;
            }
            for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
            _normals = sum;
        }

        // Tangents only feed normal-mapped shading; with no renderer nothing reads them, so none are kept.
        public void RecalculateTangents() { }

        internal override Object CloneAsset()
        {
            var copy = (Mesh)base.CloneAsset();
            copy._vertices = (Vector3[])_vertices.Clone();
            copy._normals = (Vector3[])_normals.Clone();
            copy._uv = (Vector2[])_uv.Clone();
            copy._colors = (Color[])_colors.Clone();
            copy._triangles = (int[])_triangles.Clone();
            return copy;
        }
    }
}
