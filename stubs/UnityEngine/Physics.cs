// Stand-in for the engine's physics: rigidbodies move by their velocity and gravity and rest on the
// ground plane y = 0; colliders are world-space boxes that send trigger and collision messages to
// both objects when they start to overlap. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics here is boxes and velocities stepped once a frame, giving enter and exit messages
    /// only.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class PhysicMaterial : Object { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1f;

        /// <summary>
        /// Acceleration and VelocityChange scale by mass and deltaTime here too; Unity ignores mass
        /// for both and deltaTime for VelocityChange: a VelocityChange of 10 on mass 2 adds 0.1
        /// here, 10 in Unity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += (mode == ForceMode.Impulse ? force : force * Time.deltaTime) / mass;

        /// <summary>Rotation is not simulated, so torque has no effect.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }

        /// <summary>Pushes away from the centre (lowered by upwardsModifier), weaker with distance.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            // With a radius of zero the falloff here is zero at any distance above zero, whereas
            // Unity applies the full force.
            float falloff = Math.Max(0f, 1f - Vector3.Distance(transform.position, explosionPosition) / explosionRadius);
            AddForce((transform.position - from).normalized * explosionForce * falloff, mode);
        }

        /// <summary>
        /// Moves at once; Unity moves the body at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        static int count;
        [NonSerialized] internal int id = ++count;
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        internal virtual Vector3 center => Vector3.zero;
        internal virtual Vector3 size => Vector3.one;

        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
            Vector3 half = Vector3.Scale(size, s) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return (c - half, c + half);
        }

        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 boxCenter, boxSize = Vector3.one;
        internal override Vector3 center => boxCenter;
        internal override Vector3 size => boxSize;
    }

    /// <summary>
    /// These are treated as unit boxes scaled by the transform; Unity uses the sphere, capsule or
    /// mesh shape.
    /// </summary>
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { public Mesh sharedMesh; }

    public static class Physics
    {
        public const float gravity = -9.81f;
        const float touch = 1e-3f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            void Walk(GameObject g)
            {
                if (!g.active) return;
                list.AddRange(g.components.OfType<Collider>().Where(c => c.enabled));
                foreach (Transform c in g.transform.children) Walk(c.gameObject);
            }
            foreach (GameObject root in Host.roots) Walk(root);
            return list;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x + touch && b.min.x <= a.max.x + touch &&
            a.min.y <= b.max.y + touch && b.min.y <= a.max.y + touch &&
            a.min.z <= b.max.z + touch && b.min.z <= a.max.z + touch;

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c =>
            {
                var (min, max) = c.Box();
                Vector3 p = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(p, position) <= radius;
            }).ToArray();

        /// <summary>One fixed step: moves the bodies, then sends the messages of pairs that met or parted.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<Collider> all = Colliders();
            foreach (Rigidbody rb in all.Select(c => c.body).Where(r => r != null).Distinct())
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, gravity * dt, 0);
                rb.transform.position += rb.velocity * dt;
                float bottom = rb.GetComponent<Collider>()?.Box().min.y ?? rb.transform.position.y;
                if (bottom < 0)
                {
                    rb.transform.position += new Vector3(0, -bottom, 0);
                    if (rb.velocity.y < 0) rb.velocity.y = 0;
                }
            }

            var boxes = all.Select(c => (c, box: c.Box(), body: c.body)).OrderBy(e => e.box.min.z).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length && boxes[j].box.min.z <= boxes[i].box.max.z + touch; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if ((a.body == null && b.body == null) || a.body == b.body || a.c.gameObject == b.c.gameObject) continue;
                    if (Overlap(a.box, b.box)) now.Add(a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c));
                }

            var was = touching;
            touching = now;
            foreach (var (a, b) in now) if (!was.Contains((a, b)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendMessage(a.gameObject, "OnTriggerEnter", b);
                    Host.SendMessage(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Host.SendMessage(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Host.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            // No OnTriggerExit, OnTriggerStay or OnCollisionStay is sent, unlike Unity.
            foreach (var (a, b) in was) if (!now.Contains((a, b)) && !a.isTrigger && !b.isTrigger && a.enabled && b.enabled && a != null && b != null)
            {
                Host.SendMessage(a.gameObject, "OnCollisionExit", new Collision { collider = b });
                Host.SendMessage(b.gameObject, "OnCollisionExit", new Collision { collider = a });
            }
        }
    }
}
