// Stand-in for the Unity engine (headless, no drawing): colliders, Raycast, OverlapSphere and trigger messages.
// Boxes turn with their transform's rotation; a MeshCollider is a unit box.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o, d;

        public Ray(Vector3 origin, Vector3 direction)
        {
            o = origin;
            d = direction.normalized;
        }

        public Vector3 origin { get { return o; } }
        public Vector3 direction { get { return d; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // world shape: a box (center, half size) or a sphere (center, radius)
        internal virtual bool IsSphere { get { return false; } }
        internal virtual Vector3 HalfSize { get { return Abs(transform.lossyScale) * 0.5f; } }
        internal virtual float Radius { get { return 0f; } }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Vector3 HalfSize { get { return Abs(Vector3.Scale(m_Size, transform.lossyScale)) * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override bool IsSphere { get { return true; } }

        internal override float Radius
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return m_Radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            }
        }
    }

    /// <summary>
    /// This stub has no mesh: it falls back to the base Collider's box, sized by the transform's
    /// lossyScale, unlike Unity, which tests against the mesh itself.
    /// </summary>
    public class MeshCollider : Collider { }

    // A collider's world shape: a box (center, half size, turned by its transform's rotation) or a sphere.
    internal struct Shape
    {
        public bool sphere;
        public Vector3 center, half;
        public Vector3 right, up, forward;   // the box's own axes in the world
        public float radius;

        public static Shape Of(Collider c)
        {
            // The shape always sits at the transform's position; the center offset that Unity's
            // BoxCollider and SphereCollider have is not modeled in this stub.
            Shape s = new Shape { sphere = c.IsSphere, center = c.transform.position };
            if (s.sphere) s.radius = c.Radius;
            else
            {
                Quaternion rot = c.transform.rotation;
                s.half = c.HalfSize;
                s.right = rot * Vector3.right;
                s.up = rot * Vector3.up;
                s.forward = rot * Vector3.forward;
            }
            return s;
        }

        // a world direction (or a point less the center) in the box's own axes
        Vector3 Local(Vector3 v) { return new Vector3(Vector3.Dot(v, right), Vector3.Dot(v, up), Vector3.Dot(v, forward)); }

        public bool TouchesSphere(Vector3 p, float r)
        {
            if (sphere) return (p - center).sqrMagnitude <= (r + radius) * (r + radius);
            Vector3 l = Local(p - center);
            Vector3 q = new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z));
            return (l - q).sqrMagnitude <= r * r;
        }

        Vector3 Axis(int i) { return i == 0 ? right : i == 1 ? up : forward; }

        // the box's half length along a direction
        float Reach(Vector3 dir)
        {
            Vector3 l = Local(dir);
            return half.x * Mathf.Abs(l.x) + half.y * Mathf.Abs(l.y) + half.z * Mathf.Abs(l.z);
        }

        // true when the boxes' projections on axis a do not meet (d: from this center to o's)
        bool Apart(Shape o, Vector3 d, Vector3 a)
        {
            return a.sqrMagnitude > 1e-8f && Mathf.Abs(Vector3.Dot(d, a)) > Reach(a) + o.Reach(a) + 1e-5f;
        }

        public bool Overlaps(Shape o)
        {
            if (sphere) return o.TouchesSphere(center, radius);
            if (o.sphere) return TouchesSphere(o.center, o.radius);
            // two boxes: apart when some face axis, or a cross of an edge of each, separates them
            Vector3 d = o.center - center;
            for (int i = 0; i < 3; i++)
            {
                if (Apart(o, d, Axis(i)) || Apart(o, d, o.Axis(i))) return false;
                for (int j = 0; j < 3; j++)
                    if (Apart(o, d, Vector3.Cross(Axis(i), o.Axis(j)))) return false;
            }
            return true;
        }

        // distance along the ray to where it enters the shape; a ray starting inside does not hit
        public bool Intersect(Ray ray, out float t)
        {
            t = 0f;
            Vector3 o = ray.origin, d = ray.direction;
            if (sphere)
            {
                Vector3 oc = o - center;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - radius * radius;
                if (cc <= 0f) return false;
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                return true;
            }
            o = Local(o - center);
            d = Local(d);
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tNear) tNear = t1;
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            if (tNear < 0f) return false;
            t = tNear;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // enabled colliders on active scene objects
        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject g in Engine.scene)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    Collider col = c as Collider;
                    if ((object)col != null && col.enabled) list.Add(col);
                }
            }
            return list;
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        // The nearest hit (triggers included).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = distance;
            foreach (Collider c in Live())
            {
                if (!InMask(c, layerMask)) continue;
                float t;
                if (!Shape.Of(c).Intersect(ray, out t) || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Live())
                if (InMask(c, layerMask) && Shape.Of(c).TouchesSphere(position, radius)) list.Add(c);
            return list.ToArray();
        }

        // ---- triggers: each frame, pairs with at least one trigger; Enter on start, Exit on end ----
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void ClearTriggers() { touching.Clear(); }

        internal static void DetectTriggers()
        {
            List<Collider> live = Live();
            Shape[] shapes = new Shape[live.Count];
            for (int i = 0; i < live.Count; i++) shapes[i] = Shape.Of(live[i]);
            HashSet<Collider> liveSet = new HashSet<Collider>(live);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // A pair needs only one trigger in this stub; Unity also requires a Rigidbody
                    // on at least one of the two colliders before it sends trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if ((object)a.go == (object)b.go || !shapes[i].Overlaps(shapes[j])) continue;
                    (Collider, Collider) pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            }
            // As Unity 4: a pair whose collider was disabled, deactivated or destroyed just ends, with no Exit.
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in touching)
                if (!now.Contains(pair) && liveSet.Contains(pair.Item1) && liveSet.Contains(pair.Item2)) exited.Add(pair);
            touching = now;
            foreach ((Collider a, Collider b) in entered) Notify(a, b, "OnTriggerEnter");
            foreach ((Collider a, Collider b) in exited) Notify(a, b, "OnTriggerExit");
        }

        static void Notify(Collider a, Collider b, string message)
        {
            if (a != null && b != null) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (a != null && b != null) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
