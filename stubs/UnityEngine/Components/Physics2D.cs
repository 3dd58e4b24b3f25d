// Stand-in for UnityEngine's 2D physics (engine not available here): box and circle colliders
// (world shape: position + offset * lossyScale; box size * |lossyScale|; circle radius *
// max(|scale.x|, |scale.y|); rotation ignored), point and ray queries, and rigid bodies moved in the
// engine's fixed step. A dynamic body falls with gravity * gravityScale; when its move would make
// one of its colliders meet another collider it did not already overlap, it moves only up to the
// contact and stops (velocity zero), and both objects get OnCollisionEnter2D once for that
// contact. Kinematic bodies move by their velocity and meet nothing. All objects are on layer 0
// (Default), so a layer mask either takes every collider or none. Queries order colliders top
// first: the highest sortingOrder of the SpriteRenderer on the collider's object or its nearest
// parent that has one, then the nearest z.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public static class Physics2D
    {
        public static Vector2 gravity => new Vector2(0, -9.81f);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) =>
            Top(Live(layerMask).Where(c => c.OverlapPoint(point))).FirstOrDefault();

        /// <summary>Colliders the ray enters within distance, nearest first; a zero direction tests the origin point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            if (direction.sqrMagnitude < 1e-12f)
            {
                return Top(Live(layerMask).Where(c => c.OverlapPoint(origin)))
                    .Select(c => new RaycastHit2D(c, origin)).ToArray();
            }
            Vector2 dir = direction.normalized;
            var hits = new List<(float t, Collider2D c)>();
            foreach (Collider2D c in Live(layerMask))
            {
                float t = c.Shape.Enter(origin, dir);
                if (t <= distance)
                {
                    hits.Add((t, c));
                }
            }
            return hits.OrderBy(h => h.t).Select(h => new RaycastHit2D(h.c, origin + dir * h.t)).ToArray();
        }

        /// <summary>The top collider under a screen point of the main camera, or null.</summary>
        internal static Collider2D TopAtScreen(Vector2 screen)
        {
            Camera camera = Camera.main;
            return camera == null ? null : OverlapPoint(camera.ScreenToWorldPoint(screen));
        }

        private static IEnumerable<Collider2D> Live(int layerMask) =>
            Engine.All<Collider2D>().Where(c => c.enabled && (layerMask & 1) != 0);

        private static IEnumerable<Collider2D> Top(IEnumerable<Collider2D> colliders) =>
            colliders.OrderByDescending(SortingOrder).ThenBy(c => c.transform.position.z);

        private static int SortingOrder(Collider2D collider)
        {
            for (Transform t = collider.transform; t != null; t = t.parent)
            {
                SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
                if (renderer != null)
                {
                    return renderer.sortingOrder;
                }
            }
            return 0;
        }

        /// <summary>One fixed step for every body on an active object; an inactive one is out of the
        /// simulation and loses a pending MovePosition.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Engine.AllIncludingInactive<Rigidbody2D>().ToList())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
                else if (body != null)
                {
                    body.moving = false;
                }
            }
        }

        /// <summary>Pairs (own collider, other collider) that the body's move by shift would newly make overlap.</summary>
        internal static List<(Collider2D own, Collider2D other)> Met(Rigidbody2D body, Vector2 shift)
        {
            var met = new List<(Collider2D, Collider2D)>();
            Collider2D[] own = body.GetComponents<Collider2D>().Where(c => c.enabled).ToArray();
            foreach (Collider2D other in Live(-1).Where(c => !Attached(c, body.transform)).ToList())
            {
                Collider2D.Area area = other.Shape;
                foreach (Collider2D mine in own)
                {
                    Collider2D.Area now = mine.Shape;
                    Collider2D.Area moved = now;
                    moved.center += shift;
                    if (moved.Overlaps(area) && !now.Overlaps(area))
                    {
                        met.Add((mine, other));
                    }
                }
            }
            return met;
        }

        private static bool Attached(Collider2D collider, Transform body)
        {
            for (Transform t = collider.transform; t != null; t = t.parent)
            {
                if (t == body)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Transform transform => collider.transform;

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            this.point = point;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        public Bounds bounds
        {
            get
            {
                Area area = Shape;
                Vector2 size = area.circle ? new Vector2(2 * area.radius, 2 * area.radius) : 2 * area.half;
                return new Bounds(new Vector3(area.center.x, area.center.y, transform.position.z), size);
            }
        }

        public bool OverlapPoint(Vector2 point) => Shape.Contains(point);

        /// <summary>The world shape: a box (center, half size) or a circle (center, radius).</summary>
        internal abstract Area Shape { get; }

        protected Vector2 Center
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        internal struct Area
        {
            public Vector2 center, half;
            public float radius;
            public bool circle;

            /// <summary>A shape of zero size contains no point, not even its centre.</summary>
            public bool Contains(Vector2 p) => circle
                ? radius > 0 && (p - center).sqrMagnitude <= radius * radius
                : half.x > 0 && half.y > 0 && Mathf.Abs(p.x - center.x) <= half.x && Mathf.Abs(p.y - center.y) <= half.y;

            /// <summary>True when the shapes overlap by more than touching.</summary>
            public bool Overlaps(Area o)
            {
                if (circle && o.circle)
                {
                    return (center - o.center).magnitude < radius + o.radius;
                }
                if (!circle && !o.circle)
                {
                    return Mathf.Abs(center.x - o.center.x) < half.x + o.half.x && Mathf.Abs(center.y - o.center.y) < half.y + o.half.y;
                }
                Area box = circle ? o : this, round = circle ? this : o;
                Vector2 nearest = new Vector2(Mathf.Clamp(round.center.x, box.center.x - box.half.x, box.center.x + box.half.x),
                    Mathf.Clamp(round.center.y, box.center.y - box.half.y, box.center.y + box.half.y));
                return (nearest - round.center).magnitude < round.radius;
            }

            /// <summary>Distance along the unit direction at which the ray enters the shape (0 if it starts inside), or infinity.</summary>
            public float Enter(Vector2 origin, Vector2 dir)
            {
                if (Contains(origin))
                {
                    return 0;
                }
                if (circle)
                {
                    Vector2 m = origin - center;
                    float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - radius * radius, d = b * b - c;
                    return d < 0 || b > 0 ? float.PositiveInfinity : -b - Mathf.Sqrt(d);
                }
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x - center.x : origin.y - center.y;
                    float d = axis == 0 ? dir.x : dir.y, h = axis == 0 ? half.x : half.y;
                    if (Mathf.Abs(d) < 1e-9f)
                    {
                        if (Mathf.Abs(o) > h)
                        {
                            return float.PositiveInfinity;
                        }
                        continue;
                    }
                    float t1 = (-h - o) / d, t2 = (h - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                return near <= far && near >= 0 ? near : float.PositiveInfinity;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Area Shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Area { center = Center, half = new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y)) / 2 };
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Area Shape
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Area { center = Center, radius = radius * MathF.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), circle = true };
            }
        }
    }

    public class Rigidbody2D : Component
    {
        static Rigidbody2D()
        {
            Engine.FixedStep += Physics2D.Step;
        }

        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1;

        private Vector2 force, moveTarget;
        internal bool moving;
        private List<Collider2D> contacts = new List<Collider2D>();

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Moves the body there at the next fixed step.</summary>
        public void MovePosition(Vector2 target)
        {
            moveTarget = target;
            moving = true;
        }

        /// <summary>Mass is 1: an impulse changes velocity at once, a force over the next step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }

        internal void Step(float dt)
        {
            if (moving)
            {
                moving = false;
                position = moveTarget;
                return;
            }
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + force) * dt;
            }
            force = Vector2.zero;
            Vector2 shift = velocity * dt;
            if (!isKinematic && shift != Vector2.zero)
            {
                var met = Physics2D.Met(this, shift);
                if (met.Count > 0)
                {
                    // Closes the gap: the largest part of the move that meets nothing new.
                    float free = 0, blocked = 1;
                    for (int i = 0; i < 12; i++)
                    {
                        float half = (free + blocked) / 2;
                        if (Physics2D.Met(this, shift * half).Count == 0) free = half; else blocked = half;
                    }
                    position += shift * free;
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                    var previous = contacts;
                    contacts = met.Select(m => m.other).ToList();
                    foreach ((Collider2D own, Collider2D other) in met.Where(m => !previous.Contains(m.other)))
                    {
                        own.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
                        other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(own));
                    }
                    return;
                }
            }
            contacts.Clear();
            position += shift;
            if (angularVelocity != 0)
            {
                transform.Rotate(0, 0, angularVelocity * dt);
            }
        }
    }
}
