// Stand-in for UnityEngine's Camera (engine not available here): an orthographic camera looking
// along +z from its transform position (rotation ignored) over the 1920x1080 screen. Camera.main is
// the first enabled camera on an active object tagged "MainCamera". Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Set by the host; only orthographic projection is done.</summary>
        public bool orthographic;
        public float orthographicSize = 5;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>Screen pixels (z = distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (screen.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(((world.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((world.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, world.z - p.z);
        }
    }
}
