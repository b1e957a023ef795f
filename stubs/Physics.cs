// Stand-in for the Unity engine's physics: not the engine's solver, only what the game's scripts
// rely on. Colliders have world bounds; each frame a collider whose object has a Rigidbody (on it
// or a parent) is checked against every other enabled collider, and overlaps become trigger
// messages. A non-kinematic rigidbody moves by its velocity under gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public bool Intersects(Bounds o) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public abstract Bounds bounds { get; }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var r = t.gameObject.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box around its eight corners, turned and scaled as the object is.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var p = transform.TransformPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds(min, max);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                var c = transform.TransformPoint(center);
                var e = new Vector3(r, r, r);
                return new Bounds(c - e, c + e);
            }
        }
    }

    public enum ForceMode { VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;

        /// <summary>Only a change of velocity is asked for.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.VelocityChange) velocity += force;
        }
    }

    /// <summary>
    /// This holds no data here, unlike Unity's, which reports the hit point, normal, distance and
    /// collider.
    /// </summary>
    public struct RaycastHit { }

    public struct LayerMask { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static bool Live(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Step()
        {
            var active = Engine.ActiveObjects().ToList();
            foreach (var body in active.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic) continue;
                // Bodies move by the frame's deltaTime here, while Unity steps rigidbodies at the
                // fixed timestep and also applies drag.
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = active.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled)
                .Select(c => (collider: c, bounds: c.bounds, body: c.attachedRigidbody != null)).ToList();
            var now = new List<(Collider, Collider)>();
            // Any overlap counts, since colliders here have no isTrigger. In Unity, trigger
            // messages need at least one collider of the pair to be a trigger; otherwise the pair
            // collides instead.
            foreach (var a in colliders.Where(c => c.body))
                foreach (var b in colliders)
                {
                    if (a.collider.gameObject == b.collider.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    if (b.body && b.collider.order < a.collider.order) continue;
                    now.Add((a.collider, b.collider));
                }
            foreach (var pair in now)
                Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            var current = new HashSet<(Collider, Collider)>(now);
            foreach (var pair in touching.Where(p => !current.Contains(p)).ToList())
                if (Live(pair.Item1) && Live(pair.Item2)) Tell(pair, "OnTriggerExit");
            touching.Clear();
            touching.AddRange(now);
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            if (!Live(pair.a) || !Live(pair.b)) return;
            Send(pair.a, pair.b, message);
            if (!Live(pair.a) || !Live(pair.b)) return;
            Send(pair.b, pair.a, message);
        }

        /// <summary>The collider's object hears of the other one, and so does its rigidbody's object
        /// when that is a parent.</summary>
        static void Send(Collider self, Collider other, string message)
        {
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
