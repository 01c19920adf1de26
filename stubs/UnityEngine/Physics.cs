// A plain stand-in for the Unity engine: box colliders, the queries on them and a camera that
// looks straight down.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal float[] Min()
        {
            return Axes(transform.position + center - size * 0.5f);
        }

        internal float[] Max()
        {
            return Axes(transform.position + center + size * 0.5f);
        }

        internal static float[] Axes(Vector3 v)
        {
            return new float[] { v.x, v.y, v.z };
        }
    }

    public static class Physics
    {
        // The nearest box that the ray enters, by the slab test on each axis.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            float[] o = BoxCollider.Axes(ray.origin), d = BoxCollider.Axes(ray.direction);
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                float[] min = box.Min(), max = box.Max();
                // Starting enter at 0 makes a box that holds the ray's origin a hit at distance 0;
                // Unity's Raycast skips colliders the ray starts inside.
                float enter = 0f, leave = float.MaxValue;
                for (int i = 0; i < 3; ++i)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < min[i] || o[i] > max[i])
                        {
                            enter = float.MaxValue;
                        }
                    }
                    else
                    {
                        float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        leave = Math.Min(leave, Math.Max(t1, t2));
                    }
                }
                if (enter <= leave && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        // The colliders whose box comes within radius of the point.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            float[] p = BoxCollider.Axes(position);
            foreach (BoxCollider box in Engine.All<BoxCollider>())
            {
                float[] min = box.Min(), max = box.Max();
                float squared = 0f;
                for (int i = 0; i < 3; ++i)
                {
                    float outside = Math.Max(Math.Max(min[i] - p[i], p[i] - max[i]), 0f);
                    squared += outside * outside;
                }
                if (squared <= radius * radius)
                {
                    found.Add(box);
                }
            }
            return found.ToArray();
        }
    }

    // Looks straight down: the screen point (x, y) is the ground point (x, z).
    public class Camera : Component
    {
        public static Camera main
        {
            // With no active MainCamera-tagged object this throws here, where Unity's Camera.main
            // gives null.
            get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, transform.position.y, pos.y), new Vector3(0, -1, 0));
        }
    }
}
