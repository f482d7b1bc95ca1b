// Stand-in for UnityEngine.Camera, orthographic only: the view is 2 * orthographicSize world units
// high, centred on the camera's x/y, pixelWidth x pixelHeight pixels (host-set, default 640 x 960).
// Camera.main is the first enabled Camera on a scene object active in hierarchy.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get; set; } = 640;
        public int pixelHeight { get; set; } = 960;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                {
                    if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                        if (c is Camera camera && camera.enabled) return camera;
                }
                return null;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        // A screen point (pixels, origin bottom left) to a ray from the camera's plane along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + (position.x - pixelWidth * 0.5f) * UnitsPerPixel,
                                       eye.y + (position.y - pixelHeight * 0.5f) * UnitsPerPixel,
                                       eye.z),
                           new Vector3(0f, 0f, 1f));
        }

        // A world point to screen pixels; z is its distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + pixelWidth * 0.5f,
                               (position.y - eye.y) / UnitsPerPixel + pixelHeight * 0.5f,
                               position.z - eye.z);
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var s = (Camera)source;
            orthographicSize = s.orthographicSize;
            pixelWidth = s.pixelWidth;
            pixelHeight = s.pixelHeight;
        }
    }
}
