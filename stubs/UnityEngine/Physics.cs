// Stand-in for Unity's physics and camera: box colliders around their transforms, ray casts
// nearest first, a character controller that stops at the floor (y = 0) and reports what it runs
// into, a Rigidbody that keeps the forces it is given, and a camera with one plain screen mapping.
// No physics engine.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    /// <summary>
    /// A box of size around its transform's position, not turned with it.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Vector3 min { get { return transform.position - size * 0.5f; } }
        public Vector3 max { get { return transform.position + size * 0.5f; } }
        public override string ToString() { return enabled ? "Collider" : "Collider off"; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayerAni", "MoveLand", "Player" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    float d;
                    if (c.enabled && Enter(ray, c.min, c.max, out d) && d <= best)
                    {
                        best = d;
                        hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * d, distance = d };
                    }
                }
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hit, maxDistance, ~(1 << LayerMask.NameToLayer("Ignore Raycast")));
        }

        /// <summary>
        /// Where the ray enters the box; a ray starting inside it does not hit it, as in Unity.
        /// </summary>
        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// The sum of the forces added.
        /// </summary>
        public Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
        public override string ToString() { return "Rigidbody force " + force + (isKinematic ? " kinematic" : "") + " " + constraints; }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    /// <summary>
    /// Moves its transform, stands on the floor at y = 0 and sends OnControllerColliderHit for the
    /// colliders it overlaps after a move.
    /// </summary>
    public class CharacterController : Collider
    {
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            foreach (GameObject go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy || go.transform.root == transform.root) continue;
                foreach (Collider c in go.components.OfType<Collider>().ToArray())
                {
                    if (c.enabled && Overlaps(c)) gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
                }
            }
        }

        bool Overlaps(Collider c)
        {
            return min.x < c.max.x && max.x > c.min.x && min.y < c.max.y && max.y > c.min.y && min.z < c.max.z && max.z > c.min.z;
        }

        public override string ToString() { return "CharacterController" + (isGrounded ? " grounded" : ""); }
    }

    /// <summary>
    /// Looks along its forward; a screen point is a ray from the camera's plane, 100 pixels a unit
    /// from the screen's centre.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        const float PixelsPerUnit = 100;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = transform.position + transform.right * ((p.x - Screen.width / 2f) / PixelsPerUnit) + transform.up * ((p.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) * PixelsPerUnit + Screen.width / 2f, Vector3.Dot(d, transform.up) * PixelsPerUnit + Screen.height / 2f, Vector3.Dot(d, transform.forward));
        }
    }
}
