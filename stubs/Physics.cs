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

        internal Vector3 Min => Center - Half;
        internal Vector3 Max => Center + Half;
        Vector3 Center => transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
        Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }

        internal bool Overlaps(Collider o) =>
            Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;

        internal bool Contains(Vector3 p) =>
            p.x > Min.x && p.x < Max.x && p.y > Min.y && p.y < Max.y && p.z > Min.z && p.z < Max.z;

        internal Vector3 ClosestPoint(Vector3 p) => new Vector3(
            Mathf.Clamp(p.x, Min.x, Max.x), Mathf.Clamp(p.y, Min.y, Max.y), Mathf.Clamp(p.z, Min.z, Max.z));

        // Where the segment from a to b first enters the box, as a fraction of it, or -1.
        internal float Enter(Vector3 a, Vector3 b)
        {
            float tMin = 0, tMax = 1;
            float[] from = { a.x, a.y, a.z }, d = { b.x - a.x, b.y - a.y, b.z - a.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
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

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += force * (mode == ForceMode.Force ? Time.deltaTime : 1);
        }

        public void MovePosition(Vector3 position) => transform.position = position;

        internal void Step(float deltaTime)
        {
            if (!isKinematic) transform.position += velocity * deltaTime;
        }
    }
}
