// Stand-in for the Unity engine, so the game's scripts run here: 3D boxes, bodies and raycasts.
// As in Unity, a ray that starts inside a box does not hit that box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = RaycastAll(ray.origin, ray.direction, maxDistance).FirstOrDefault();
            return hitInfo.collider;
        }

        /// <summary>Turned boxes crossed by the segment, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            // Every box is centred on its transform's position, since this stub's BoxCollider has
            // no centre offset as Unity's does.
            foreach (BoxCollider box in World.Live<BoxCollider>())
            {
                if (box.gameObject.layer == Physics2D.IgnoreRaycastLayer) continue;
                Quaternion r = box.transform.rotation;
                Vector3[] axes = { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
                Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) / 2f;
                float[] h = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
                Vector3 o = origin - box.transform.position;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float po = Vector3.Dot(o, axes[i]), pd = Vector3.Dot(dir, axes[i]);
                    if (Math.Abs(pd) < 1e-7f)
                    {
                        if (Math.Abs(po) > h[i]) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (-h[i] - po) / pd, t2 = (h[i] - po) / pd;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near > 0 && near <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + dir * near, distance = near, collider = box });
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }
    }
}
