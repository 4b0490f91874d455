// Stand-in for UnityEngine 2D physics (Unity engine): Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D,
// RaycastHit2D and Physics2D (trigger enter/exit each fixed step, velocity movement, overlap/ray/box-cast queries).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The Rigidbody2D on this GameObject or its nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // Axis-aligned world half extents (a rotated box uses the box that bounds it).
        internal abstract Vector2 HalfExtents();
        internal virtual bool IsCircle => false;
        internal virtual float WorldRadius => 0f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;
        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
        internal override Vector2 HalfExtents() => new Vector2(WorldRadius, WorldRadius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfExtents()
        {
            Vector3 s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) * 0.5f, hy = Math.Abs(size.y * s.y) * 0.5f;
            float a = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            float c = Math.Abs((float)Math.Cos(a)), n = Math.Abs((float)Math.Sin(a));
            return new Vector2(c * hx + n * hy, n * hx + c * hy);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        /// <summary>Kinematic bodies move but are not pushed out of solid colliders.</summary>
        public bool isKinematic;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// Moves by velocity alone, with no gravity, drag or mass, whereas a dynamic Unity
        /// Rigidbody2D also falls under Physics2D.gravity scaled by gravityScale.
        /// </summary>
        internal void Step(float dt)
        {
            if (velocity.x != 0f || velocity.y != 0f)
                position = position + velocity * dt;
            if (angularVelocity != 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // A collider's world shape for one query or step: an axis-aligned box or a circle.
        private struct Shape
        {
            public Vector2 c, h;
            public float r;
            public bool circle;

            public static Shape Of(Collider2D col)
            {
                var s = new Shape { c = col.transform.position, circle = col.IsCircle };
                if (s.circle) { s.r = col.WorldRadius; s.h = new Vector2(s.r, s.r); }
                else s.h = col.HalfExtents();
                return s;
            }

            public static Shape Box(Vector2 c, Vector2 h) => new Shape { c = c, h = h };
            public static Shape Circle(Vector2 c, float r) => new Shape { c = c, h = new Vector2(r, r), r = r, circle = true };
        }

        // Trigger pairs overlapping after the last step, keyed by instance ids (lower id first).
        private static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        /// <summary>Host hook, called once per fixed step after FixedUpdate: moves bodies, then sends trigger
        /// enter/exit messages for pairs where one collider is a trigger and one has a Rigidbody2D (Unity's rule).</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in new List<Rigidbody2D>(Object.LiveComponents<Rigidbody2D>()))
                rb.Step(dt);

            var cols = new List<Collider2D>(Object.LiveComponents<Collider2D>());
            ResolveSolids(cols);

            int n = cols.Count;
            var shapes = new Shape[n];
            var bodies = new Rigidbody2D[n];
            var order = new int[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = Shape.Of(cols[i]);
                bodies[i] = cols[i].attachedRigidbody;
                order[i] = i;
            }
            // Sweep along x: only colliders whose x ranges meet are tested.
            Array.Sort(order, (p, q) => (shapes[p].c.x - shapes[p].h.x).CompareTo(shapes[q].c.x - shapes[q].h.x));

            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                float maxX = shapes[i].c.x + shapes[i].h.x;
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (shapes[j].c.x - shapes[j].h.x > maxX) break;
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    if ((object)bodies[i] == null && (object)bodies[j] == null) continue;
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Overlap(shapes[i], shapes[j])) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { var t = a; a = b; b = t; }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
                }
            }

            // Only enter and exit are worked out here; OnTriggerStay2D, which Unity sends every
            // step while a pair stays overlapping, is never sent.
            var entered = new List<(int, int)>();
            foreach (var k in now.Keys) if (!touching.ContainsKey(k)) entered.Add(k);
            var exited = new List<(int, int)>();
            foreach (var k in touching.Keys) if (!now.ContainsKey(k)) exited.Add(k);
            entered.Sort();
            exited.Sort();
            var before = touching;
            touching = now;

            foreach (var k in exited)
            {
                var (a, b) = before[k];
                SendTrigger(a, b, "OnTriggerExit2D");
                SendTrigger(b, a, "OnTriggerExit2D");
            }
            foreach (var k in entered)
            {
                // A handler may have disabled or destroyed either side meanwhile.
                var (a, b) = now[k];
                if (a.isActiveAndEnabled && b.isActiveAndEnabled) SendTrigger(a, b, "OnTriggerEnter2D");
                if (a.isActiveAndEnabled && b.isActiveAndEnabled) SendTrigger(b, a, "OnTriggerEnter2D");
            }
        }

        // Sends the message to the MonoBehaviours of the collider's GameObject and of its Rigidbody2D's GameObject
        // (disabled behaviours too, as Unity does).
        private static void SendTrigger(Collider2D self, Collider2D other, string message)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            Send(go, message, other);
            if (rb != null && rb.gameObject != go) Send(rb.gameObject, message, other);
        }

        private static void Send(GameObject go, string message, Collider2D other)
        {
            if (go == null) return;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = Engine.FindMessage(mb.GetType(), message, typeof(Collider2D));
                if (m == null) continue;
                try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new object[] { other }, null); }
                catch (Exception e) { Engine.Report(e); }
            }
        }

        // Pushes the solid colliders of non-kinematic bodies out of solid colliders that have no body.
        private static void ResolveSolids(List<Collider2D> cols)
        {
            // Solid contacts only change position: velocity is left as it was, bodies never push
            // each other, and no OnCollisionEnter2D or other collision message is sent, unlike
            // Unity's 2D physics.
            List<(Collider2D col, Shape shape)> walls = null;
            foreach (var mover in cols)
            {
                if (mover.isTrigger) continue;
                Rigidbody2D rb = mover.attachedRigidbody;
                if (rb == null || rb.isKinematic) continue;
                if (walls == null)
                {
                    walls = new List<(Collider2D, Shape)>();
                    foreach (var w in cols)
                        if (!w.isTrigger && w.attachedRigidbody == null) walls.Add((w, Shape.Of(w)));
                }
                foreach (var (_, wall) in walls)
                {
                    Vector2 push = Penetration(Shape.Of(mover), wall);
                    if (push.x != 0f || push.y != 0f)
                        rb.transform.position = rb.transform.position + (Vector3)push;
                }
            }
        }

        // The smallest move of a out of b (zero when apart).
        private static Vector2 Penetration(Shape a, Shape b)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.c - b.c;
                float r = a.r + b.r, m = d.magnitude;
                if (m >= r) return Vector2.zero;
                return m > 1e-6f ? d / m * (r - m) : new Vector2(0f, r);
            }
            if (a.circle && !b.circle)
            {
                Vector2 near = new Vector2(Mathf.Clamp(a.c.x, b.c.x - b.h.x, b.c.x + b.h.x), Mathf.Clamp(a.c.y, b.c.y - b.h.y, b.c.y + b.h.y));
                Vector2 d = a.c - near;
                float m = d.magnitude;
                if (m > 1e-6f) return m >= a.r ? Vector2.zero : d / m * (a.r - m);
            }
            float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
            float px = a.h.x + b.h.x - Math.Abs(dx), py = a.h.y + b.h.y - Math.Abs(dy);
            if (px <= 0f || py <= 0f) return Vector2.zero;
            return px < py ? new Vector2(dx < 0 ? -px : px, 0f) : new Vector2(0f, dy < 0 ? -py : py);
        }

        private static bool Overlap(Shape a, Shape b)
        {
            if (a.circle && b.circle)
            {
                float r = a.r + b.r;
                return (a.c - b.c).sqrMagnitude <= r * r;
            }
            if (a.circle) return CircleBox(a, b);
            if (b.circle) return CircleBox(b, a);
            return Math.Abs(a.c.x - b.c.x) <= a.h.x + b.h.x && Math.Abs(a.c.y - b.c.y) <= a.h.y + b.h.y;
        }

        private static bool CircleBox(Shape circle, Shape box)
        {
            float nx = Mathf.Clamp(circle.c.x, box.c.x - box.h.x, box.c.x + box.h.x);
            float ny = Mathf.Clamp(circle.c.y, box.c.y - box.h.y, box.c.y + box.h.y);
            float dx = circle.c.x - nx, dy = circle.c.y - ny;
            return dx * dx + dy * dy <= circle.r * circle.r;
        }

        private static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (var c in Object.LiveComponents<Collider2D>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        private static List<Collider2D> Overlapping(Shape probe, int layerMask, bool firstOnly)
        {
            var result = new List<Collider2D>();
            foreach (var c in Candidates(layerMask))
            {
                if (!Overlap(Shape.Of(c), probe)) continue;
                result.Add(c);
                if (firstOnly) break;
            }
            return result;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Overlapping(Shape.Circle(point, radius), layerMask, false).ToArray();

        /// <summary>The angle is ignored (boxes are axis-aligned).</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            var l = Overlapping(Shape.Box(point, new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f)), layerMask, true);
            return l.Count > 0 ? l[0] : null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            BoxCast(origin, Vector2.zero, 0f, direction, distance, layerMask);

        /// <summary>Sweeps an axis-aligned box (angle ignored); the nearest hit wins, a start inside a collider hits at 0.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            Vector2 half = new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f);
            RaycastHit2D best = default;
            float bestT = float.PositiveInfinity;
            foreach (var c in Candidates(layerMask))
            {
                if (!Sweep(Shape.Of(c), origin, half, dir, distance, out float t)) continue;
                if (t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
                }
            }
            return best;
        }

        // Ray from origin along dir against the shape grown by the swept box's half extents (a circle grows as a box).
        private static bool Sweep(Shape s, Vector2 origin, Vector2 half, Vector2 dir, float maxDist, out float t)
        {
            t = 0f;
            if (s.circle && half.x == 0f && half.y == 0f)
            {
                Vector2 m = origin - s.c;
                float cq = m.sqrMagnitude - s.r * s.r;
                if (cq <= 0f) return true;
                float bq = m.x * dir.x + m.y * dir.y;
                if (bq > 0f) return false;
                float disc = bq * bq - cq;
                if (disc < 0f) return false;
                t = -bq - (float)Math.Sqrt(disc);
                return t <= maxDist;
            }
            Vector2 h = s.h + half;
            float tmin = 0f, tmax = maxDist;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? origin.x : origin.y, d = i == 0 ? dir.x : dir.y;
                float cc = i == 0 ? s.c.x : s.c.y, hh = i == 0 ? h.x : h.y;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < cc - hh || o > cc + hh) return false;
                    continue;
                }
                float t1 = (cc - hh - o) / d, t2 = (cc + hh - o) / d;
                if (t1 > t2) { float sw = t1; t1 = t2; t2 = sw; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        // The project's layer collision matrix: pairs of layers that never touch.
        private static readonly bool[,] ignored = new bool[32, 32];

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored[layer1, layer2] = ignored[layer2, layer1] = true;

        /// <summary>Forgets trigger contacts and the collision matrix (EngineHost.Reset).</summary>
        internal static void Reset() { touching.Clear(); Array.Clear(ignored); }
    }
}
