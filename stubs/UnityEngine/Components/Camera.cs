// Stands in for the engine's Camera: an orthographic view's size and aspect, nothing rendered.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        float? _aspect;

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;

        // Follows the screen unless set.
        public float aspect
        {
            get { return _aspect ?? (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); }
            set { _aspect = value; }
        }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}
