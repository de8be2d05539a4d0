// Stand-in for Unity's 2D physics (UnityEngine): bodies, box colliders, Rigidbody2D.Cast, gravity,
// and the trigger and collision messages. Boxes only, axis-aligned, centred on their objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>A kinematic body moves only when code moves it.</summary>
        public bool isKinematic;
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Force over one fixed step, mass 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Engine.FixedStep;

        /// <summary>Sweeps the body's solid colliders along direction and fills results with the
        /// enabled colliders of other objects struck within distance, nearest first. Colliders that
        /// already overlap at the start are left out; triggers count only with useTriggers.</summary>
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            Vector2 unit = direction.normalized;
            List<Collider2D> colliders = Physics2D.Colliders();
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D own in colliders.Where(c => c.attachedRigidbody == this && !c.isTrigger))
            {
                foreach (Collider2D other in colliders)
                {
                    if (other.attachedRigidbody == this || (other.isTrigger && !contactFilter.useTriggers)) continue;
                    if (Physics2D.Sweep(own.bounds, other.bounds, unit, distance, out float at, out Vector2 normal))
                    {
                        hits.Add(new RaycastHit2D { collider = other, distance = at, normal = normal });
                    }
                }
            }
            int count = Math.Min(hits.Count, results.Length);
            hits.OrderBy(h => h.distance).Take(count).ToArray().CopyTo(results, 0);
            return count;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 Size => Vector2.zero;

        public Bounds bounds => new Bounds((Vector2)transform.position, Size);

        /// <summary>The body on this object or on its nearest parent.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 normal;
    }

    public class Collision2D
    {
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            triggers.Clear();
            touching.Clear();
        }

        /// <summary>Enabled colliders on active scene objects.</summary>
        internal static List<Collider2D> Colliders()
            => Engine.objects.Where(o => o.inScene && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>After FixedUpdate: dynamic bodies fall and move, then trigger and collision
        /// messages go to both sides, each to the collider's own object.</summary>
        internal static void Step(float step)
        {
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.inScene && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                if (!body.isKinematic)
                {
                    body.velocity += gravity * body.gravityScale * step;
                    // Nothing here pushes bodies apart, so a dynamic body keeps moving through
                    // solid colliders, where Unity's solver would stop it at the contact.
                    body.position += body.velocity * step;
                }
            }

            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> nowTriggers = new HashSet<(Collider2D, Collider2D)>();
            HashSet<(Collider2D, Collider2D)> nowTouching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
                    (Collider2D, Collider2D) pair = a.id < b.id ? (a, b) : (b, a);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                        nowTriggers.Add(pair);
                        if (!triggers.Contains(pair)) Both(pair, "OnTriggerEnter2D");
                        Both(pair, "OnTriggerStay2D");
                    }
                    else if (Dynamic(a) || Dynamic(b))
                    {
                        nowTouching.Add(pair);
                        // Only the enter message is sent, and its Collision2D is empty; Unity also
                        // sends OnCollisionStay2D and OnCollisionExit2D and fills the collision
                        // with the other collider and the contact points.
                        if (!touching.Contains(pair))
                        {
                            Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D());
                            Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D());
                        }
                    }
                }
            }
            foreach ((Collider2D, Collider2D) ended in triggers.Where(p => !nowTriggers.Contains(p)).ToList())
            {
                Both(ended, "OnTriggerExit2D");
            }
            triggers = nowTriggers;
            touching = nowTouching;
        }

        static void Both((Collider2D a, Collider2D b) pair, string message)
        {
            Engine.SendToObject(pair.a.gameObject, message, pair.b);
            Engine.SendToObject(pair.b.gameObject, message, pair.a);
        }

        static bool Dynamic(Collider2D collider)
            => collider.attachedRigidbody != null && !collider.attachedRigidbody.isKinematic;

        static bool Overlap(Bounds a, Bounds b)
            => Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
               && Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y;

        /// <summary>Moves box a along unit direction: where it first meets box b within distance,
        /// and the normal of b's face struck.</summary>
        internal static bool Sweep(Bounds a, Bounds b, Vector2 unit, float distance, out float at, out Vector2 normal)
        {
            at = 0;
            normal = Vector2.zero;
            if (Overlap(a, b)) return false;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float gap = axis == 0 ? a.center.x - b.center.x : a.center.y - b.center.y;
                float reach = axis == 0 ? a.extents.x + b.extents.x : a.extents.y + b.extents.y;
                float d = axis == 0 ? unit.x : unit.y;
                if (d == 0)
                {
                    if (Math.Abs(gap) >= reach) return false;
                    continue;
                }
                float t1 = (-reach - gap) / d, t2 = (reach - gap) / d;
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            at = enter;
            return enter < exit && enter >= 0 && enter <= distance;
        }
    }
}
