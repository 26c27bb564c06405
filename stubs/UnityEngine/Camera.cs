// Stand-in for the Unity engine's Camera (UnityEngine): Camera.main, and the perspective projection
// between world, screen and viewport points from the camera's transform, vertical field of view,
// viewport rect and the Screen size. Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of a live object tagged "MainCamera", else null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.LiveObjects())
                {
                    if (go.tag != "MainCamera") continue;
                    foreach (Component c in go.components)
                        if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                }
                return null;
            }
        }

        /// <summary>The vertical field of view, in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        /// <summary>The part of the screen it draws to, in viewport units (0..1).</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize { get; set; } = 5f;

        // The camera's rect on the screen, in pixels.
        Rect Pixels()
        {
            Rect r = rect;
            float xMin = Mathf.Clamp01(r.xMin), xMax = Mathf.Clamp01(r.xMax), yMin = Mathf.Clamp01(r.yMin), yMax = Mathf.Clamp01(r.yMax);
            return new Rect(xMin * Screen.width, yMin * Screen.height, (xMax - xMin) * Screen.width, (yMax - yMin) * Screen.height);
        }

        // Half the height and half the width of the view, one unit in front of the camera.
        void HalfView(Rect pixels, out float halfWidth, out float halfHeight)
        {
            halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = pixels.height > 0f ? pixels.width / pixels.height : 1f;
            halfWidth = halfHeight * aspect;
        }

        /// <summary>Screen pixels (x right, y up) of a world point; z is its distance in front of the
        /// camera, negative behind it (and then x and y come out mirrored, as in Unity).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect pixels = Pixels();
            HalfView(pixels, out float halfWidth, out float halfHeight);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = local.z;
            float w = Mathf.Abs(depth) < 1e-6f ? (depth < 0f ? -1e-6f : 1e-6f) : depth;
            float nx = local.x / (w * halfWidth), ny = local.y / (w * halfHeight);
            return new Vector3(pixels.x + (nx + 1f) * 0.5f * pixels.width, pixels.y + (ny + 1f) * 0.5f * pixels.height, depth);
        }

        /// <summary>The world point under screen pixel (x, y) at distance z in front of the camera
        /// (z = 0 is the camera's own position).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = Pixels();
            HalfView(pixels, out float halfWidth, out float halfHeight);
            float nx = pixels.width > 0f ? (position.x - pixels.x) / pixels.width * 2f - 1f : 0f;
            float ny = pixels.height > 0f ? (position.y - pixels.y) / pixels.height * 2f - 1f : 0f;
            var local = new Vector3(nx * halfWidth * position.z, ny * halfHeight * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The ray from the near plane through screen pixel (x, y).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(origin, through - transform.position);
        }

        /// <summary>The ray through a viewport point ((0,0) bottom left, (1,1) top right of the camera's rect).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Rect pixels = Pixels();
            return ScreenPointToRay(new Vector3(pixels.x + position.x * pixels.width, pixels.y + position.y * pixels.height, position.z));
        }
    }
}
