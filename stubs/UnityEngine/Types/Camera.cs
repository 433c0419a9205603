// Stands in for the Unity engine's UnityEngine.Camera. Nothing is rendered. Camera.main is the first enabled camera
// among the live scene objects. Screen and world points are mapped the orthographic way for every camera: the
// screen's centre looks along the camera's forward axis, and orthographicSize world units span half the screen
// height (Screen.height pixels), so one pixel is 2 * orthographicSize / Screen.height units. The z of a screen point
// is its distance in front of the camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = UnitsPerPixel;
            var local = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = UnitsPerPixel;
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }
    }
}
