// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D kinds, Collision2D, Physics2D queries, RaycastHit2D,
// LayerMask): no solver; bodies keep the state callers set and move by their velocity in each fixed step,
// and the enabled colliders of active objects are axis-aligned boxes, for the queries and for the trigger
// messages (OnTriggerEnter2D / OnTriggerExit2D) that the step sends. Nothing collides or pushes. Casts
// do not report a collider they start inside (the project's "Queries Start In Colliders" is off: its ground
// checks cast from an entity's centre on the layers that the entity is on).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { FreezeAll = 7 }

    // Layers are named in the project settings; here the built-in names keep Unity's numbers and every other
    // name gets the next free user layer (8..31) the first time it is asked for.
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        private static int sNextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            int l;
            if (sLayers.TryGetValue(layerName, out l)) return l;
            if (sNextUserLayer > 31) return -1;
            sLayers[layerName] = sNextUserLayer;
            return sNextUserLayer++;
        }
    }

    public class Rigidbody2D : Component
    {
        public Rigidbody2D() { gravityScale = 1f; }

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        internal Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Degrees about z.
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        // With no solver the body is placed where it is asked to go.
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }

        // Forces change the kept velocities as one fixed step of a unit mass would; nothing integrates them.
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime, velocity.y + force.y * Time.fixedDeltaTime);
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            Vector2 c = this.position;
            AddTorque((position.x - c.x) * force.y - (position.y - c.y) * force.x);
        }

        public void AddTorque(float torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // Half size in local units around the offset; the kinds override it.
        protected virtual Vector2 LocalExtents { get { return Vector2.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector3 s = transform.lossyScale;
                Vector2 e = LocalExtents;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
                    new Vector3(Math.Abs(2f * e.x * s.x), Math.Abs(2f * e.y * s.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        // Unity's default box is one unit square.
        protected override Vector2 LocalExtents { get { return new Vector2(0.5f, 0.5f); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public CircleCollider2D() { radius = 0.5f; }
        public float radius { get; set; }
        protected override Vector2 LocalExtents { get { return new Vector2(radius, radius); } }
    }

    // Handed to OnCollisionEnter2D; with no solver nothing makes contacts, so only a caller that sets it does.
    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return BoxCast(origin, Vector2.zero, 0f, direction, distance, layerMask);
        }

        // The box (angle ignored) is swept along the direction; the nearest collider whose bounds it meets, not
        // already met at the start, wins.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = len > 0f ? new Vector2(direction.x / len, direction.y / len) : Vector2.zero;
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float minX = b.center.x - b.extents.x - size.x * 0.5f, maxX = b.center.x + b.extents.x + size.x * 0.5f;
                float minY = b.center.y - b.extents.y - size.y * 0.5f, maxY = b.center.y + b.extents.y + size.y * 0.5f;
                if (origin.x >= minX && origin.x <= maxX && origin.y >= minY && origin.y <= maxY) continue;
                float tEnter = 0f, tExit = distance;
                int axis = -1;
                if (!Slab(origin.x, d.x, minX, maxX, ref tEnter, ref tExit, 0, ref axis)) continue;
                if (!Slab(origin.y, d.y, minY, maxY, ref tEnter, ref tExit, 1, ref axis)) continue;
                if (tEnter >= bestT) continue;
                bestT = tEnter;
                // The contact point is on the collider's face: the swept box's centre moved back by its half size.
                Vector2 n = axis == 0 ? new Vector2(d.x > 0f ? -1f : 1f, 0f) : axis == 1 ? new Vector2(0f, d.y > 0f ? -1f : 1f) : Vector2.zero;
                best = new RaycastHit2D
                {
                    collider = c,
                    point = new Vector2(origin.x + d.x * tEnter - n.x * size.x * 0.5f, origin.y + d.y * tEnter - n.y * size.y * 0.5f)
                };
            }
            return best;
        }

        // ---- the fixed step, which the player loop runs after FixedUpdate ----
        // Colliders that overlapped at the last step, by their ids.
        static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> s_Touching = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        internal static void ResetState() { s_Touching.Clear(); }

        internal static void Step(float dt)
        {
            // Every body is dynamic (the code sets no other body type): it moves by its velocity unless frozen.
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb.constraints != RigidbodyConstraints2D.FreezeAll) rb.position = new Vector2(rb.position.x + rb.velocity.x * dt, rb.position.y + rb.velocity.y * dt);
            // Two colliders meet as triggers when they overlap, one is a trigger and one has a body (on its
            // object or a parent), not the same one; both objects are told when they start and stop meeting.
            var now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
            Collider2D[] all = Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c => c.enabled);
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && Body(a) != Body(b) && Overlap(a.bounds, b.bounds))
                        now[Math.Min(a.m_Id, b.m_Id) * (1L << 32) + Math.Max(a.m_Id, b.m_Id)] = new KeyValuePair<Collider2D, Collider2D>(a, b);
                }
            var was = s_Touching;
            s_Touching = now;
            foreach (var p in now) if (!was.ContainsKey(p.Key)) Send("OnTriggerEnter2D", p.Value);
            foreach (var p in was) if (!now.ContainsKey(p.Key)) Send("OnTriggerExit2D", p.Value);
        }

        static void Send(string message, KeyValuePair<Collider2D, Collider2D> p)
        {
            EngineHost.SendPhysics(p.Key.m_GameObject, message, p.Value);
            EngineHost.SendPhysics(p.Value.m_GameObject, message, p.Key);
        }

        static Rigidbody2D Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.m_Parent)
            {
                Rigidbody2D rb = t.m_GameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tEnter, ref float tExit, int axisIndex, ref int axis)
        {
            if (d == 0f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > tEnter) { tEnter = t1; axis = axisIndex; }
            if (t2 < tExit) tExit = t2;
            return tEnter <= tExit;
        }
    }
}
