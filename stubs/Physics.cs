// Plain stand-in for the Unity engine, not Unity: layers, box colliders, linecasts and simple bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Interactive" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world box, without rotating its axes; computed once a query.
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            return (c - half, c + half);
        }

        internal bool Overlaps(Collider o)
        {
            var (a, b) = Bounds();
            var (c, d) = o.Bounds();
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }

        internal bool Contains(Vector3 p)
        {
            var (min, max) = Bounds();
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            var (min, max) = Bounds();
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        // Where the segment from a to b first enters the box, as a fraction of it, or -1.
        internal float Enter(Vector3 a, Vector3 b)
        {
            float tMin = 0, tMax = 1;
            float[] from = { a.x, a.y, a.z }, d = { b.x - a.x, b.y - a.y, b.z - a.z };
            var (min, max) = Bounds();
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (from[i] < lo[i] || from[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - from[i]) / d[i], t2 = (hi[i] - from[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : -1;
        }
    }

    public class BoxCollider : Collider { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);

        // A line that starts inside a box does not hit that box.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Engine.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(start)) continue;
                float t = c.Enter(start, end);
                float distance = t * Vector3.Distance(start, end);
                if (t >= 0 && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { point = start + (end - start) * t, distance = distance, collider = c };
            }
            return hitInfo.collider != null;
        }
    }

    public class ControllerColliderHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class CharacterController : Collider
    {
        // Moves along each axis unless a solid box is in the way, and reports each box it touches.
        public void Move(Vector3 motion)
        {
            var touched = new List<Collider>();
            foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
            {
                Vector3 from = transform.position;
                transform.position = from + Vector3.Scale(motion, axis);
                var hits = Engine.Colliders().Where(c => c != this && !c.isTrigger && Overlaps(c)).ToList();
                if (hits.Count == 0) continue;
                transform.position = from;
                touched.AddRange(hits.Except(touched));
            }
            foreach (Collider c in touched)
                Engine.SendMessage(gameObject, "OnControllerColliderHit", new ControllerColliderHit { point = c.ClosestPoint(transform.position), collider = c });
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>
        /// Velocity changes as for a mass of 1, and no gravity or drag is ever applied, where Unity
        /// divides by mass and applies gravity by default.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += force * (mode == ForceMode.Force ? Time.deltaTime : 1);
        }

        /// <summary>
        /// Moves at once, where Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        internal void Step(float deltaTime)
        {
            if (!isKinematic) transform.position += velocity * deltaTime;
        }
    }
}
