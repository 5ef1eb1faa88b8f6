// Stand-in for Unity's physics: plain bodies, axis-aligned colliders, overlap events and a down-the-layers raycast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each step moves every active non-kinematic body once, using gravity, drag and velocity. It
    /// then finds overlapping axis-aligned collider boxes by sorting on minimum z and sends enter
    /// messages for newly overlapping pairs. Last, it pushes moving bodies apart along the
    /// shallowest axis.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float drag;
        public float mass = 1f;
        internal float rollRadius;

        /// <summary>
        /// Changes velocity at once using a fixed 0.02 instead of Time.fixedDeltaTime; Unity's
        /// default force mode accumulates the force and applies it at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force * 0.02f / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 localCenter { get { return Vector3.zero; } }
        internal virtual Vector3 localSize { get { return Vector3.one; } }

        /// <summary>
        /// Every shape is treated as an axis-aligned box that ignores rotation, and a MeshCollider
        /// is a unit box whatever its mesh, unlike Unity's real shapes.
        /// </summary>
        internal void bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position + Vector3.Scale(localCenter, scale);
            Vector3 half = Vector3.Scale(localSize, scale) * 0.5f;
            half = new Vector3(System.Math.Abs(half.x), System.Math.Abs(half.y), System.Math.Abs(half.z));
            min = center - half;
            max = center + half;
        }

        internal Rigidbody body()
        {
            for (Transform t = transform; (object)t != null; t = t.parentT)
            {
                Rigidbody rb = t.GetComponent<Rigidbody>();
                if ((object)rb != null)
                    return rb;
            }
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 localSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 localCenter { get { return center; } }
        internal override Vector3 localSize { get { return Vector3.one * 2 * radius; } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        class Item
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min, max;
        }

        static HashSet<long> touching = new HashSet<long>();

        internal static void step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Engine.bodies)
            {
                if (rb.isKinematic || !rb.gameObject.activeInHierarchy)
                    continue;
                if (rb.useGravity)
                    rb.velocity.y -= 9.81f * dt;
                rb.velocity *= System.Math.Max(0f, 1f - rb.drag * dt);
                rb.transform.position += (rb.velocity + new Vector3(-rb.angularVelocity.z, 0, rb.angularVelocity.x) * rb.rollRadius) * dt;
                rb.rollRadius = 0;
            }

            List<Item> items = new List<Item>();
            foreach (Collider c in Engine.colliders)
            {
                if (!c.gameObject.activeInHierarchy)
                    continue;
                Item item = new Item { collider = c, body = c.body() };
                c.bounds(out item.min, out item.max);
                items.Add(item);
            }
            items.Sort((a, b) => a.min.z.CompareTo(b.min.z));

            HashSet<long> now = new HashSet<long>();
            List<(Item, Item, long)> pairs = new List<(Item, Item, long)>();
            for (int i = 0; i < items.Count; i++)
            {
                Item a = items[i];
                for (int j = i + 1; j < items.Count && items[j].min.z < a.max.z; j++)
                {
                    Item b = items[j];
                    if ((object)a.body == b.body)
                        continue;
                    if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                    {
                        long key = System.Math.Min(a.collider.id, b.collider.id) * 4294967296L + System.Math.Max(a.collider.id, b.collider.id);
                        now.Add(key);
                        pairs.Add((a, b, key));
                    }
                }
            }

            // Only enter messages are sent; unlike Unity, no Stay or Exit messages follow, and
            // pairs without any Rigidbody still receive them.
            foreach ((Item a, Item b, long key) in pairs)
            {
                if (!a.collider.gameObject.activeInHierarchy || !b.collider.gameObject.activeInHierarchy)
                    continue;
                bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                if (!touching.Contains(key))
                {
                    if (trigger)
                    {
                        Engine.send(a.collider.gameObject, "OnTriggerEnter", b.collider, false);
                        Engine.send(b.collider.gameObject, "OnTriggerEnter", a.collider, false);
                    }
                    else
                    {
                        Engine.send(a.collider.gameObject, "OnCollisionEnter", new Collision { collider = b.collider }, false);
                        Engine.send(b.collider.gameObject, "OnCollisionEnter", new Collision { collider = a.collider }, false);
                    }
                }
                if (!trigger && moves(a) && moves(b))
                    separate(a, b);
            }
            touching = now;

            Item[] solid = items.Where(i => !i.collider.isTrigger).ToArray();
            Item[] still = solid.Where(i => !moves(i)).ToArray();
            foreach (Item a in solid.Where(moves))
                foreach (Item b in still)
                    separate(a, b);
        }

        static bool moves(Item i)
        {
            return (object)i.body != null && !i.body.isKinematic && i.collider.gameObject.activeInHierarchy;
        }

        static void separate(Item a, Item b)
        {
            bool moveA = moves(a);
            bool moveB = moves(b);
            if (!moveA && !moveB)
                return;
            a.collider.bounds(out Vector3 amin, out Vector3 amax);
            b.collider.bounds(out Vector3 bmin, out Vector3 bmax);
            float share = moveA && moveB ? 0.5f : 1f;
            if (a.collider is SphereCollider && b.collider is SphereCollider)
            {
                Vector3 between = (amin + amax - bmin - bmax) * 0.5f;
                float overlap = (amax.x - amin.x + bmax.x - bmin.x) * 0.5f - between.magnitude;
                if (overlap <= 0)
                    return;
                Vector3 normal = between.magnitude > 0 ? between.normalized : new Vector3(0, 1, 0);
                if (moveA)
                    push(a, normal * overlap * share);
                if (moveB)
                    push(b, normal * -overlap * share);
                return;
            }
            Vector3 move = Vector3.zero;
            float depth = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float back = amax[i] - bmin[i], forth = bmax[i] - amin[i];
                if (back <= 0 || forth <= 0)
                    return;
                if (System.Math.Min(back, forth) < depth)
                {
                    depth = System.Math.Min(back, forth);
                    move = Vector3.zero;
                    move[i] = back < forth ? -back : forth;
                }
            }
            if (moveA)
                push(a, move * share);
            if (moveB)
                push(b, move * -share);
        }

        static void push(Item item, Vector3 move)
        {
            Rigidbody rb = item.body;
            Vector3 normal = move.normalized;
            rb.transform.position += move;
            rb.velocity -= normal * (rb.velocity.x * normal.x + rb.velocity.y * normal.y + rb.velocity.z * normal.z);
            if (move.y > 0)
                rb.rollRadius = (item.max.y - item.min.y) * 0.5f;
        }

        /// <summary>
        /// Differs from Unity in three ways: triggers are always skipped, a collider that contains
        /// the origin is hit at distance zero, and distances are measured in lengths of the
        /// unnormalized direction.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Engine.colliders)
            {
                if (c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0 || !c.gameObject.activeInHierarchy)
                    continue;
                c.bounds(out Vector3 min, out Vector3 max);
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i];
                    float t2 = (max[i] - origin[i]) / direction[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    found = true;
                    maxDistance = near;
                    hitInfo.point = origin + direction * near;
                }
            }
            return found;
        }
    }
}
