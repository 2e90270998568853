// Stand-in for the Unity engine: a perspective camera, rays and a raycast against horizontal planes.
namespace UnityEngine
{
    /// <summary>
    /// A half-line from origin along a unit direction.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>
    /// Where a ray hit.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// One bit for each layer.
    /// </summary>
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

    /// <summary>
    /// A perspective camera; main is the first camera in the scene.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f);
            Vector3 local = new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>
    /// Raycasts against the scene.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Each active object on the mask's layers counts as the horizontal plane through its
        /// position; the nearest hit within maxDistance wins.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (GameObject target in Engine.s_Objects)
            {
                if (!target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0 || ray.direction.y == 0f)
                {
                    continue;
                }
                float distance = (target.transform.position.y - ray.origin.y) / ray.direction.y;
                if (distance >= 0f && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hit = true;
                }
            }
            return hit;
        }
    }
}
