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
        public Vector2 offset;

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

        internal Vector2 WorldCenter()
        {
            Vector3 s = transform.lossyScale;
            Vector3 off = transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0f);
            return (Vector2)(transform.position + off);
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
        private Vector2? pendingMove;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) { pendingMove = position; }

        internal void Step(float dt)
        {
            if (pendingMove.HasValue)
            {
                position = pendingMove.Value;
                pendingMove = null;
            }
            else if (velocity.x != 0f || velocity.y != 0f)
            {
                position = position + velocity * dt;
            }
            if (angularVelocity != 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // Trigger pairs overlapping after the last step, keyed by instance ids (lower id first).
        private static Dictionary<(int, int), (Collider2D, Collider2D)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        /// <summary>Host hook, called once per fixed step after FixedUpdate: moves bodies, then sends trigger messages.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in new List<Rigidbody2D>(Object.LiveComponents<Rigidbody2D>()))
                rb.Step(dt);

            var cols = new List<Collider2D>(Object.LiveComponents<Collider2D>());
            ResolveSolids(cols);

            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            var bodyOf = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodyOf[i] = cols[i].attachedRigidbody;
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if ((object)bodyOf[i] == null && (object)bodyOf[j] == null) continue;
                    if ((object)bodyOf[i] != null && ReferenceEquals(bodyOf[i], bodyOf[j])) continue;
                    if (!Overlaps(a, b)) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { var t = a; a = b; b = t; }
                    now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
                }
            }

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

        // Sends the message to the MonoBehaviours of the collider's GameObject and of its Rigidbody2D's GameObject.
        private static void SendTrigger(Collider2D self, Collider2D other, string message)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            Send(go, message, other);
            if (rb != null && rb.gameObject != go) Send(rb.gameObject, message, other);
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        private static void Send(GameObject go, string message, Collider2D other)
        {
            if (go == null) return;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = FindMessage(mb.GetType(), message);
                if (m != null) m.Invoke(mb, new object[] { other });
            }
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ps = c.GetParameters();
                    if (c.Name == name && ps.Length == 1 && ps[0].ParameterType == typeof(Collider2D)) { m = c; break; }
                }
            }
            methodCache[(type, name)] = m;
            return m;
        }

        // Pushes non-kinematic bodies' solid colliders out of solid colliders that have no body.
        private static void ResolveSolids(List<Collider2D> cols)
        {
            foreach (var mover in cols)
            {
                if (mover.isTrigger) continue;
                Rigidbody2D rb = mover.attachedRigidbody;
                if (rb == null || rb.isKinematic) continue;
                foreach (var wall in cols)
                {
                    if (wall.isTrigger || (object)wall == mover || wall.attachedRigidbody != null) continue;
                    Vector2 push = Penetration(mover, wall);
                    if (push.x != 0f || push.y != 0f)
                        rb.transform.position = rb.transform.position + (Vector3)push;
                }
            }
        }

        // The smallest move of a out of b (zero when apart).
        private static Vector2 Penetration(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.WorldCenter(), cb = b.WorldCenter();
            if (a.IsCircle && b.IsCircle)
            {
                Vector2 d = ca - cb;
                float r = a.WorldRadius + b.WorldRadius, m = d.magnitude;
                if (m >= r) return Vector2.zero;
                return m > 1e-6f ? d / m * (r - m) : new Vector2(0f, r);
            }
            if (a.IsCircle)
            {
                Vector2 h = b.HalfExtents();
                float r = a.WorldRadius;
                Vector2 near = new Vector2(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y));
                Vector2 d = ca - near;
                float m = d.magnitude;
                if (m > 1e-6f) return m >= r ? Vector2.zero : d / m * (r - m);
                return BoxPush(ca, new Vector2(r, r), cb, h);
            }
            return BoxPush(ca, a.HalfExtents(), cb, b.IsCircle ? new Vector2(b.WorldRadius, b.WorldRadius) : b.HalfExtents());
        }

        private static Vector2 BoxPush(Vector2 ca, Vector2 ha, Vector2 cb, Vector2 hb)
        {
            float dx = ca.x - cb.x, dy = ca.y - cb.y;
            float px = ha.x + hb.x - Math.Abs(dx), py = ha.y + hb.y - Math.Abs(dy);
            if (px <= 0f || py <= 0f) return Vector2.zero;
            return px < py ? new Vector2(dx < 0 ? -px : px, 0f) : new Vector2(0f, dy < 0 ? -py : py);
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle) return OverlapsCircle(b, a.WorldCenter(), a.WorldRadius);
            return OverlapsBox(b, a.WorldCenter(), a.HalfExtents());
        }

        private static bool OverlapsCircle(Collider2D c, Vector2 center, float radius)
        {
            Vector2 cc = c.WorldCenter();
            if (c.IsCircle)
            {
                float r = c.WorldRadius + radius;
                return (cc - center).sqrMagnitude <= r * r;
            }
            return CircleBox(center, radius, cc, c.HalfExtents());
        }

        private static bool CircleBox(Vector2 center, float radius, Vector2 boxCenter, Vector2 h)
        {
            float nx = Mathf.Clamp(center.x, boxCenter.x - h.x, boxCenter.x + h.x);
            float ny = Mathf.Clamp(center.y, boxCenter.y - h.y, boxCenter.y + h.y);
            float dx = center.x - nx, dy = center.y - ny;
            return dx * dx + dy * dy <= radius * radius;
        }

        private static bool OverlapsBox(Collider2D c, Vector2 center, Vector2 half)
        {
            if (c.IsCircle) return CircleBox(c.WorldCenter(), c.WorldRadius, center, half);
            Vector2 cc = c.WorldCenter(), h = c.HalfExtents();
            return Math.Abs(cc.x - center.x) <= h.x + half.x && Math.Abs(cc.y - center.y) <= h.y + half.y;
        }

        private static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (var c in Object.LiveComponents<Collider2D>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var result = new List<Collider2D>();
            foreach (var c in Candidates(layerMask))
                if (OverlapsCircle(c, point, radius)) result.Add(c);
            return result.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Candidates(layerMask))
                if (OverlapsCircle(c, point, radius)) return c;
            return null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapCircle(point, 0f, layerMask);

        /// <summary>The angle is ignored (boxes are axis-aligned).</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Vector2 half = new Vector2(Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f);
            foreach (var c in Candidates(layerMask))
                if (OverlapsBox(c, point, half)) return c;
            return null;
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
                if (!Sweep(c, origin, half, dir, distance, out float t, out Vector2 normal)) continue;
                if (t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c, distance = t, normal = normal, point = origin + dir * t };
                }
            }
            return best;
        }

        // Ray from origin along dir against c grown by the swept box's half extents (a circle grows as a box).
        private static bool Sweep(Collider2D c, Vector2 origin, Vector2 half, Vector2 dir, float maxDist, out float t, out Vector2 normal)
        {
            t = 0f; normal = -dir;
            Vector2 cc = c.WorldCenter();
            if (c.IsCircle && half.x == 0f && half.y == 0f)
            {
                float r = c.WorldRadius;
                Vector2 m = origin - cc;
                float cq = m.sqrMagnitude - r * r;
                if (cq <= 0f) return true;
                float bq = m.x * dir.x + m.y * dir.y;
                if (bq > 0f) return false;
                float disc = bq * bq - cq;
                if (disc < 0f) return false;
                t = -bq - (float)Math.Sqrt(disc);
                if (t > maxDist) return false;
                normal = (origin + dir * t - cc).normalized;
                return true;
            }
            Vector2 h = c.HalfExtents() + half;
            float tmin = 0f, tmax = maxDist;
            int axis = -1;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? origin.x : origin.y, d = i == 0 ? dir.x : dir.y;
                float lo = (i == 0 ? cc.x : cc.y) - (i == 0 ? h.x : h.y), hi = (i == 0 ? cc.x : cc.y) + (i == 0 ? h.x : h.y);
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            t = tmin;
            if (axis == 0) normal = new Vector2(dir.x > 0 ? -1f : 1f, 0f);
            else if (axis == 1) normal = new Vector2(0f, dir.y > 0 ? -1f : 1f);
            return true;
        }

        /// <summary>Clears trigger state (host reset).</summary>
        internal static void Reset() { touching.Clear(); }
    }
}
