// Stand-in for UnityEngine.Input: the touch (mouse button 0) and the back key, driven by typed lines.
namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }

	public static partial class Input
	{
		static bool held;
		static int downFrame = -1, upFrame = -1, escapeFrame = -1;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }
		public static bool GetKey(KeyCode key) { return key == KeyCode.Escape ? escapeFrame == Time.frameCount : key == KeyCode.Mouse0 && held; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape ? escapeFrame == Time.frameCount : key == KeyCode.Mouse0 && GetMouseButtonDown(0); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 && GetMouseButtonUp(0); }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }

		// Typed lines run between frames, so what they do shows in the next frame.
		internal static void Press() { if (!held) { held = true; downFrame = Time.frameCount + 1; } }
		internal static void Release() { if (held) { held = false; upFrame = Time.frameCount + 1; } }
		internal static void Back() { escapeFrame = Time.frameCount + 1; }
		internal static void Reset() { held = false; downFrame = upFrame = escapeFrame = -1; multiTouchEnabled = true; }
	}
}
