// Stands in for Unity's physics queries: colliders with world bounds (box, sphere, mesh), Physics.Raycast/RaycastAll
// (mesh colliders by triangle with textureCoord), IgnoreCollision, LayerMask, and the collision and trigger messages
// sent after Update to pairs of colliders whose bounds begin to overlap (one of them with a Rigidbody).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider
    {
        public PhysicMaterial sharedMaterial { get; set; }

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        // The hit of a world ray (unit direction) on this collider; no hit when the ray starts inside it.
        internal virtual bool Hit(Ray ray, out RaycastHit hit) { hit = default; return false; }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // The ray's origin in local space; along localDir (not unit) the parameter t is world distance.
        internal Vector3 LocalOrigin(Ray ray, out Vector3 localDir)
        {
            Matrix4x4 m = transform.worldToLocalMatrix;
            localDir = m.MultiplyVector(ray.direction);
            return m.MultiplyPoint(ray.origin);
        }

        internal RaycastHit MakeHit(Ray ray, float t, Vector3 localNormal, Vector2 uv)
        {
            return new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t), textureCoord = uv,
                normal = transform.localToWorldMatrix.MultiplyVector(localNormal).normalized };
        }
    }

    public partial class BoxCollider
    {
        Vector3 Min => center - new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) / 2f;
        Vector3 Max => center + new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) / 2f;

        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Vector3 o = LocalOrigin(ray, out Vector3 d), min = Min, max = Max;
            float tmin = float.MinValue, tmax = float.MaxValue;
            Vector3 normal = Vector3.zero;
            for (int k = 0; k < 3; k++)
            {
                float ok = Axis(o, k), dk = Axis(d, k), lo = Axis(min, k), hi = Axis(max, k);
                if (Mathf.Abs(dk) < 1e-9f)
                {
                    if (ok < lo || ok > hi) return false;
                    continue;
                }
                float t1 = (lo - ok) / dk, t2 = (hi - ok) / dk;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    normal = new Vector3(k == 0 ? -Mathf.Sign(dk) : 0, k == 1 ? -Mathf.Sign(dk) : 0, k == 2 ? -Mathf.Sign(dk) : 0);
                }
                tmax = Mathf.Min(tmax, t2);
            }
            if (tmin < 0 || tmax < tmin || tmin == float.MinValue) return false;
            hit = MakeHit(ray, tmin, normal, Vector2.zero);
            return true;
        }

        static float Axis(Vector3 v, int k) => k == 0 ? v.x : k == 1 ? v.y : v.z;
    }

    public partial class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                return radius * Mathf.Max(m.MultiplyVector(Vector3.right).magnitude,
                    Mathf.Max(m.MultiplyVector(Vector3.up).magnitude, m.MultiplyVector(Vector3.forward).magnitude));
            }
        }

        /// <summary>
        /// Bounds and Hit centre the sphere on transform.position; Unity's SphereCollider also
        /// offsets it by its center property.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, Vector3.one * WorldRadius * 2f);

        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float r = WorldRadius;
            Vector3 l = ray.origin - transform.position;
            float b = Vector3.Dot(l, ray.direction), c = Vector3.Dot(l, l) - r * r, disc = b * b - c;
            if (c <= 0 || disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return false;
            hit = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t), normal = (ray.GetPoint(t) - transform.position).normalized };
            return true;
        }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// convex is kept, but Hit ignores it and tests the triangles either way; Unity casts
        /// against the convex hull when it is set.
        /// </summary>
        public bool convex;

        public override Bounds bounds => sharedMesh == null ? base.bounds : WorldBounds(sharedMesh.bounds.min, sharedMesh.bounds.max);

        // World axis-aligned box around the local box min..max.
        Bounds WorldBounds(Vector3 min, Vector3 max)
        {
            Matrix4x4 m = transform.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(m.MultiplyPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            return b;
        }

        // Nearest front-facing triangle (Unity's clockwise winding), textureCoord from the mesh's uv.
        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            hit = default;
            if (sharedMesh == null) return false;
            Vector3 o = LocalOrigin(ray, out Vector3 d);
            Vector3[] v = sharedMesh.vertices;
            Vector2[] uv = sharedMesh.uv;
            int[] tri = sharedMesh.triangles;
            float best = float.MaxValue;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
                Vector3 n = Vector3.Cross(e1, e2);
                if (Vector3.Dot(n, d) >= 0) continue;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) / det, t = Vector3.Dot(e2, q) / det;
                if (u < 0 || w < 0 || u + w > 1 || t < 0 || t >= best) continue;
                best = t;
                Vector2 tc = uv.Length == v.Length ? uv[tri[i]] * (1 - u - w) + uv[tri[i + 1]] * u + uv[tri[i + 2]] * w : Vector2.zero;
                hit = MakeHit(ray, t, n, tc);
            }
            return best < float.MaxValue;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector2 textureCoord { get; set; }
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };

        static readonly string[] sBuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only the built-in names at indices 0 to 5 are known, so a user-defined layer name gives
        /// -1 here, where Unity returns its index from the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "" ? -1 : System.Array.IndexOf(sBuiltIn, layerName);
    }

    public static partial class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> sIgnored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray) => Cast(ray, float.PositiveInfinity, DefaultRaycastLayers).Count > 0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(new Ray(origin, direction), maxDistance, layerMask).Count > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(new Ray(origin, direction), maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray) => Cast(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(new Ray(origin, direction), maxDistance, layerMask).ToArray();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) { sIgnored.Add((collider1, collider2)); sIgnored.Add((collider2, collider1)); }
            else { sIgnored.Remove((collider1, collider2)); sIgnored.Remove((collider2, collider1)); }
        }

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (Collider c in StandIn.AllLive<Collider>())
                if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        // Hits nearest first.
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction == Vector3.zero) return hits;
            ray = new Ray(ray.origin, ray.direction.normalized);
            foreach (Collider c in Live())
                if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Hit(ray, out RaycastHit h) && h.distance <= maxDistance)
                    hits.Add(h);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // After Update: OnCollisionEnter / OnTriggerEnter on both objects of each pair that begins to overlap.
        internal static void SendContacts()
        {
            List<Collider> all = Live();
            var bodies = new List<Rigidbody>();
            var boxes = new List<Bounds>();
            foreach (Collider c in all) { bodies.Add(c.attachedRigidbody); boxes.Add(c.bounds); }
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (bodies[i] is null && bodies[j] is null) continue; // most pairs: plain reference test first
                    Collider a = all[i], b = all[j];
                    // Overlap is judged on world bounding boxes, not on the collider shapes Unity
                    // tests, so two spheres whose boxes touch only at a corner count as touching
                    // here.
                    if (a == null || b == null || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || sIgnored.Contains((a, b)) || !boxes[i].Intersects(boxes[j]))
                        continue;
                    touching.Add((a, b));
                    touching.Add((b, a));
                    if (sTouching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        StandIn.SendMessageTo(a.gameObject, "OnTriggerEnter", b);
                        StandIn.SendMessageTo(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        StandIn.SendMessageTo(a.gameObject, "OnCollisionEnter", Contact(a, b));
                        StandIn.SendMessageTo(b.gameObject, "OnCollisionEnter", Contact(b, a));
                    }
                }
            sTouching = touching;
        }

        /// <summary>
        /// Unity fills contacts from the solver's contact points; here there is a single point, the
        /// point of other's bounds nearest self's bounds centre.
        /// </summary>
        static Collision Contact(Collider self, Collider other) => new Collision
        {
            contacts = new[] { new ContactPoint { point = other.ClosestPointOnBounds(self.bounds.center), otherCollider = other } }
        };
    }
}
