// Stand-in for the Unity engine: Camera (perspective rays), Physics.Raycast against box colliders, colliders.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        // The first active and enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.components)
                    if (c is Camera cam && !cam.m_Destroyed && cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        /// <summary>
        /// Aspect is read-only in this stub and is always the whole screen's ratio; in Unity it can
        /// be set, and by default it follows the camera's viewport rect.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Perspective projection over the whole screen; the ray starts on the near plane.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (pos.x / Screen.width * 2f - 1f) * tan * aspect;
            float y = (pos.y / Screen.height * 2f - 1f) * tan;
            Vector3 local = new Vector3(x, y, 1f);
            Quaternion rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // Nearest hit among active, enabled box colliders whose layer is in the mask (triggers included).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool hit = false;
            foreach (Component c in EngineHost.components)
            {
                if (!(c is BoxCollider b) || b.m_Destroyed || !b.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << b.gameObject.layer)) == 0) continue;
                float d;
                if (b.Intersect(ray, out d) && d <= best)
                {
                    best = d;
                    hit = true;
                    hitInfo = new RaycastHit { collider = b, point = ray.GetPoint(d) };
                }
            }
            return hit;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // The eight corners of the box in world space, enclosed in an axis-aligned box.
        internal void WorldBounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
        }

        // Slab test in the box's local space; the distance is measured along the world ray.
        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 p = transform.InverseTransformPoint(ray.origin + ray.direction) - center;
            Vector3 dv = p - o;
            float[] org = { o.x, o.y, o.z }, dir = { dv.x, dv.y, dv.z }, sz = { size.x, size.y, size.z };
            // Because tmin starts at 0, a ray whose origin lies inside a box hits it at distance 0
            // in this stub, whereas Unity's Raycast does not detect colliders that contain the
            // ray's origin.
            float tmin = 0f, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(sz[i]) * 0.5f;
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (org[i] < -half || org[i] > half) return false;
                    continue;
                }
                float t1 = (-half - org[i]) / dir[i], t2 = (half - org[i]) / dir[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }
}
