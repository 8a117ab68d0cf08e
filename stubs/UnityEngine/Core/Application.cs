// Stand-in for UnityEngine.Application, Screen, SystemInfo, TouchScreenKeyboard: the device as the game asks about it.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		[Obsolete] public static void RegisterLogCallback(LogCallback handler) { logMessageReceived = handler; }
		internal static void RaiseLog(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

		internal static bool quitting;

		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string d && d.Length > 0 ? d : "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string productName { get { return "Game"; } }
		public static string identifier { get { return "com.game"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

		// OnApplicationQuit goes to every behaviour, then the loop ends after this frame.
		public static void Quit()
		{
			if (quitting) return;
			quitting = true;
			EngineHost.QuitNow();
		}
	}

	public static partial class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static float dpi { get { return 160f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static partial class SystemInfo
	{
		// The device's identifier: GAME_DEVICE_ID where set (the same device across installs),
		// else one made once for this data folder and kept in a file there.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
				if (!string.IsNullOrEmpty(env)) return env;
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 4096; } }
	}

	public partial class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		public static bool visible { get { return false; } }
	}
}
