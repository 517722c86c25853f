// Stand-in for the Unity engine's 2D physics: Physics2D (live colliders and bodies, Simulate with trigger messages, ray and line queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>Every layer but 2 ("Ignore Raycast").</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        struct Entry { public Collider2D c; public Rigidbody2D rb; public GameObject go, rbGo; public bool dynamic; public Shape2D shape; }
        struct Pair { public long key; public Entry a, b; }
        struct Message { public Entry to; public string method; public Collider2D other; }

        static readonly List<Collider2D> _colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> _bodies = new List<Rigidbody2D>();
        static readonly List<Entry> _entries = new List<Entry>();
        static readonly List<Collider2D> _solid = new List<Collider2D>();
        static readonly List<Shape2D> _blocking = new List<Shape2D>();
        static readonly List<RaycastHit2D> _hits = new List<RaycastHit2D>();
        static List<Pair> _contacts = new List<Pair>(), _next = new List<Pair>();
        static HashSet<long> _contactKeys = new HashSet<long>(), _nextKeys = new HashSet<long>();
        static int _nextId;

        static Physics2D() { Engine.OnReset += Clear; }

        static void Clear()
        {
            _colliders.Clear(); _bodies.Clear(); _entries.Clear(); _hits.Clear();
            _contacts.Clear(); _contactKeys.Clear(); _next.Clear(); _nextKeys.Clear();
        }

        internal static int Register(Collider2D c) { _colliders.Add(c); return ++_nextId; }
        internal static void Register(Rigidbody2D rb) { _bodies.Add(rb); }

        /// <summary>Moves the non-kinematic bodies by velocity x step (walls stop solid bodies), then sends
        /// OnTriggerEnter2D / OnTriggerExit2D for trigger contacts that began or ended.</summary>
        public static bool Simulate(float step)
        {
            _colliders.RemoveAll(c => c == null);
            _bodies.RemoveAll(b => b == null);
            CollectEntries();
            for (int i = 0; i < _bodies.Count; i++)
            {
                Rigidbody2D b = _bodies[i];
                if (b.Live && !b.isKinematic) Move(b, step);
            }
            for (int i = 0; i < _entries.Count; i++) { Entry e = _entries[i]; e.shape = e.c.Shape; _entries[i] = e; }

            _next.Clear(); _nextKeys.Clear();
            for (int i = 0; i < _entries.Count; i++)
            {
                Entry a = _entries[i];
                for (int j = i + 1; j < _entries.Count; j++)
                {
                    Entry b = _entries[j];
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (!a.dynamic && !b.dynamic) continue;
                    if (!(a.rb is null) && ReferenceEquals(a.rb, b.rb)) continue;
                    if (!Shape2D.Overlaps(a.shape, b.shape)) continue;
                    int lo = Math.Min(a.c.id, b.c.id), hi = Math.Max(a.c.id, b.c.id);
                    long key = ((long)lo << 32) | (uint)hi;
                    _next.Add(new Pair { key = key, a = a, b = b });
                    _nextKeys.Add(key);
                }
            }

            List<Pair> old = _contacts; HashSet<long> oldKeys = _contactKeys;
            _contacts = _next; _contactKeys = _nextKeys; _next = old; _nextKeys = oldKeys;
            var messages = new List<Message>();
            foreach (Pair p in old)
                if (!_contactKeys.Contains(p.key)) AddBoth(messages, p, "OnTriggerExit2D");
            foreach (Pair p in _contacts)
                if (!oldKeys.Contains(p.key)) AddBoth(messages, p, "OnTriggerEnter2D");
            // Only enter and exit messages go out here. Unity also sends OnTriggerStay2D on every
            // step while a trigger pair keeps overlapping, and this stub never sends it.
            foreach (Message m in messages) Send(m);
            return true;
        }

        internal static void EndContacts(Collider2D gone)
        {
            var messages = new List<Message>();
            foreach (Pair p in _contacts)
                if (ReferenceEquals(p.a.c, gone) || ReferenceEquals(p.b.c, gone)) { AddBoth(messages, p, "OnTriggerExit2D"); _contactKeys.Remove(p.key); }
            _contacts.RemoveAll(p => !_contactKeys.Contains(p.key));
            foreach (Message m in messages) Send(m);
        }

        static void CollectEntries()
        {
            _entries.Clear();
            for (int i = 0; i < _colliders.Count; i++)
            {
                Collider2D c = _colliders[i];
                if (!c.Live) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                _entries.Add(new Entry { c = c, rb = rb, go = c.gameObject, rbGo = rb != null ? rb.gameObject : null, dynamic = rb != null && !rb.isKinematic });
            }
        }

        // A body with solid colliders does not move into a solid collider without a body (a wall): it tries
        // the full move, then x alone, then y alone, else stays. Walls it already touches do not hold it.
        static void Move(Rigidbody2D b, float step)
        {
            Transform t = b.transform;
            if (b.angularVelocity != 0f) t.rotation = Quaternion.AngleAxis(b.angularVelocity * step, Vector3.forward) * t.rotation;
            float dx = b.velocity.x * step, dy = b.velocity.y * step;
            if (dx == 0f && dy == 0f) return;
            Vector3 l0 = t.localPosition, p0 = t.position;
            // Only colliders without a body stop a moving body in this stub, so the solid
            // colliders of two bodies pass through each other and nothing bounces or is pushed.
            // Unity resolves contacts between any solid colliders.
            _solid.Clear(); _blocking.Clear();
            foreach (Entry e in _entries)
                if (!e.c.isTrigger && ReferenceEquals(e.rb, b)) _solid.Add(e.c);
            if (_solid.Count > 0)
                foreach (Entry e in _entries)
                    if (!e.c.isTrigger && e.rb is null && !HitsSolid(e.c.Shape)) _blocking.Add(e.c.Shape);
            if (TryMove(t, p0, dx, dy)) return;
            if (dx != 0f && dy != 0f && (TryMove(t, p0, dx, 0f) || TryMove(t, p0, 0f, dy))) return;
            t.localPosition = l0;
        }

        static bool TryMove(Transform t, Vector3 p0, float dx, float dy)
        {
            t.position = new Vector3(p0.x + dx, p0.y + dy, p0.z);
            foreach (Shape2D wall in _blocking)
                if (HitsSolid(wall)) return false;
            return true;
        }

        static bool HitsSolid(Shape2D wall)
        {
            foreach (Collider2D s in _solid)
                if (Shape2D.Overlaps(s.Shape, wall)) return true;
            return false;
        }

        static void AddBoth(List<Message> messages, Pair p, string method)
        {
            messages.Add(new Message { to = p.a, method = method, other = p.b.c });
            messages.Add(new Message { to = p.b, method = method, other = p.a.c });
        }

        // To the collider's object and its body's object; a side whose collider is no longer live gets nothing.
        static void Send(Message m)
        {
            if (!m.to.c.Live) return;
            Engine.SendMessage(m.to.go, m.method, m.other);
            if (!(m.to.rbGo is null) && !ReferenceEquals(m.to.rbGo, m.to.go)) Engine.SendMessage(m.to.rbGo, m.method, m.other);
        }

        /// <summary>Shapes of the live solid colliders that have no body (the map's walls), for the pathfinding grid.</summary>
        internal static List<Shape2D> StaticSolidShapes()
        {
            var shapes = new List<Shape2D>();
            for (int i = 0; i < _colliders.Count; i++)
            {
                Collider2D c = _colliders[i];
                if (c.Live && !c.isTrigger && c.attachedRigidbody == null) shapes.Add(c.Shape);
            }
            return shapes;
        }

        // ---- queries (triggers included; a query starting inside a collider hits it there at distance 0) ----

        /// <summary>The hit nearest to start along the segment start-end.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            float dx = end.x - start.x, dy = end.y - start.y, len = (float)Math.Sqrt(dx * dx + dy * dy);
            if (len > 0f) { dx /= len; dy /= len; }
            Cast(start, dx, dy, len, layerMask);
            return _hits.Count > 0 ? _hits[0] : default(RaycastHit2D);
        }

        /// <summary>One hit per collider, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            CastRay(origin, direction, distance, layerMask);
            return _hits.ToArray();
        }

        /// <summary>Fills results nearest first and returns how many it filled.</summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            CastRay(origin, direction, distance, layerMask);
            int n = Math.Min(results.Length, _hits.Count);
            for (int i = 0; i < n; i++) results[i] = _hits[i];
            return n;
        }

        static void CastRay(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = len > 0f ? direction.x / len : 0f, dy = len > 0f ? direction.y / len : 0f;
            if (!(distance >= 0f)) distance = 0f;
            Cast(origin, dx, dy, Math.Min(distance, 1e6f), layerMask);
        }

        static void Cast(Vector2 o, float dx, float dy, float dist, int layerMask)
        {
            _hits.Clear();
            for (int i = 0; i < _colliders.Count; i++)
            {
                Collider2D c = _colliders[i];
                if (!c.Live || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                float t = c.Shape.Raycast(o.x, o.y, dx, dy, dist);
                if (t < 0f) continue;
                int k = _hits.Count;
                while (k > 0 && _hits[k - 1].distance > t) k--;
                _hits.Insert(k, new RaycastHit2D(c, new Vector2(o.x + dx * t, o.y + dy * t), t));
            }
        }
    }
}
