// Stand-in for the game engine's physics: not the real engine. The ground is the plane y = 0;
// colliders overlap by their bounds, and triggers hear of it each physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
        internal virtual bool Overlaps(Collider other) => bounds.Intersects(other.bounds);
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        float worldRadius { get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(s.x, System.Math.Max(s.y, s.z)); } }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2f * worldRadius);
        internal override bool Overlaps(Collider other) =>
            other is SphereCollider s ? Vector3.Distance(bounds.center, s.bounds.center) <= worldRadius + s.worldRadius
                                      : Vector3.Distance(other.bounds.ClosestPoint(bounds.center), bounds.center) <= worldRadius;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public override Bounds bounds
        {
            get
            {
                Mesh mesh = sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;
                var b = new Bounds(transform.position, Vector3.zero);
                if (mesh != null) foreach (Vector3 v in mesh.vertices) b.Encapsulate(transform.TransformPoint(v));
                return b;
            }
        }
        internal override bool Overlaps(Collider other) => other is SphereCollider ? other.Overlaps(this) : base.Overlaps(other);
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; } = new Vector3(0, 1, 0);
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(2 * radius * s.x, height * s.y, 2 * radius * s.z));
            }
        }
        internal override bool Overlaps(Collider other) => other is SphereCollider ? other.Overlaps(this) : base.Overlaps(other);

        /// <summary>Moves by the motion and stops at the ground.</summary>
        public void Move(Vector3 motion)
        {
            // Other colliders never block the move and nothing is returned; Unity's Move stops at
            // colliders and returns CollisionFlags.
            Vector3 p = transform.position + motion;
            if (p.y < 0f) p.y = 0f;
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        /// <summary>A push away from the explosion, weaker with distance, given as one physics step's force.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = transform.position - from;
            float falloff = explosionRadius > 0 ? Mathf.Clamp01(1f - d.magnitude / explosionRadius) : 1f;
            velocity += d.normalized * (explosionForce * falloff * Physics.step / mass);
        }
    }

    public static class Physics
    {
        internal const float step = 0.02f;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// There is no third ignore argument, so an ignored pair can never be restored; Unity's
        /// parameter, true by default, turns collision back on when false.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        internal static void Clear() { ignored.Clear(); touching.Clear(); }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Host.Active<Rigidbody>())
                if (body.velocity != Vector3.zero || body.transform.position.y > 0f)
                {
                    body.velocity += Vector3.down * 9.81f * deltaTime;
                    Vector3 p = body.transform.position + body.velocity * deltaTime;
                    if (p.y <= 0f) { p.y = 0f; body.velocity = Vector3.zero; }
                    body.transform.position = p;
                }

            var colliders = Host.Active<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A trigger pair fires here without any Rigidbody; Unity sends trigger
                    // messages only when one side has a Rigidbody or a CharacterController.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach (var pair in now) Notify(pair, touching.Contains(pair) || touching.Contains((pair.Item2, pair.Item1)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)) && Valid(pair.Item1) && Valid(pair.Item2)) Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Valid(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

        static void Notify((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (Valid(self) && Valid(other))
                    foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Host.Invoke(m, message, new object[] { other });
        }
    }
}
