// Stand-in for the Unity engine's physics: box and sphere colliders placed by their transforms,
// Physics.Raycast (nearest hit, triggers too, layer mask), rigidbodies under gravity and forces that
// stop on solid colliders, and OnTriggerEnter sent once when a trigger first overlaps a collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] * 0.5f;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -h || o[i] > h) return false;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || far < 0f) return false;
            distance = Mathf.Max(near, 0f);
            return true;
        }

        internal override Bounds WorldBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                for (int k = 0; k < 3; k++)
                {
                    min[k] = Mathf.Min(min[k], p[k]);
                    max[k] = Mathf.Max(max[k], p[k]);
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            float disc = b * b - q;
            distance = 0f;
            if (disc < 0f) return false;
            float s = Mathf.Sqrt(disc);
            distance = -b - s >= 0f ? -b - s : -b + s;
            return distance >= 0f;
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius();
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        Vector3 m_force;

        public void AddForce(Vector3 force) { m_force += force; }
        /// <summary>
        /// The position is ignored and no torque is applied in this stub, unlike Unity, where a
        /// force off the centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius) return;
            Vector3 dir = (d.normalized + Vector3.up * upwardsModifier / Mathf.Max(explosionRadius, 1f)).normalized;
            AddForce(dir * explosionForce * (1f - dist / explosionRadius));
        }

        internal void Simulate(float dt)
        {
            if (isKinematic)
            {
                m_force = Vector3.zero;
                return;
            }
            velocity += m_force / mass * dt;
            if (useGravity) velocity += Physics.gravity * dt;
            m_force = Vector3.zero;
            Vector3 move = velocity * dt;
            float length = move.magnitude;
            if (length < 1e-6f) return;
            RaycastHit hit;
            if (Physics.Cast(new Ray(transform.position, move), length, 0, gameObject, true, out hit))
            {
                transform.position = hit.point;
                velocity = Vector3.zero;
                return;
            }
            transform.position += move;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>
        /// The mask -1 includes every layer here, unlike Unity's default mask, which leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Cast(ray, distance, -1, null, false, out hitInfo);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(ray, distance, layerMask, null, false, out hitInfo);
        }

        internal static bool Cast(Ray ray, float maxDistance, int layerMask, GameObject ignore, bool solidOnly, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Engine.Components<Collider>())
            {
                if (!c.enabled || (solidOnly && c.isTrigger) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (ignore != null && c.transform.root == ignore.transform.root) continue;
                float d;
                if (c.Hit(ray, out d) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                }
            }
            return found;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] || b.min[i] > a.max[i]) return false;
            return true;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in Engine.Components<Rigidbody>()) body.Simulate(dt);
            List<Collider> all = Engine.Components<Collider>().FindAll(c => c.enabled);
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            // Trigger messages go to any overlapping pair in this stub, unlike Unity, which sends
            // them only when one of the two colliders has a Rigidbody; no OnTriggerStay or
            // OnTriggerExit is sent.
            foreach (Collider trigger in all)
            {
                if (!trigger.isTrigger) continue;
                foreach (Collider other in all)
                {
                    if (other == trigger || other.transform.root == trigger.transform.root) continue;
                    if (!Overlap(trigger.WorldBounds(), other.WorldBounds())) continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, other);
                    touching.Add(pair);
                    if (s_touching.Contains(pair)) continue;
                    Send(trigger, other);
                    if (!other.isTrigger) Send(other, trigger);
                }
            }
            s_touching = touching;
        }

        static void Send(Collider to, Collider other)
        {
            if (to.m_destroyed || other.m_destroyed) return;
            // Disabled behaviours are skipped in this stub, unlike Unity, which also sends trigger
            // events to disabled MonoBehaviours.
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (mb.enabled) Engine.Call(mb, "OnTriggerEnter", other);
        }
    }
}
