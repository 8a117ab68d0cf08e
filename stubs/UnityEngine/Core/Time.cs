// Stand-in for UnityEngine.Time: the loop's clock (real time, scaled by timeScale).
namespace UnityEngine
{
	public static partial class Time
	{
		internal static float deltaField, unscaledDeltaField, timeField, unscaledTimeField, fixedTimeField, levelLoadTime;
		internal static bool inFixed;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : deltaField; } }
		public static float unscaledDeltaTime { get { return inFixed ? fixedDeltaTime : unscaledDeltaField; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return inFixed ? fixedTimeField : timeField; } }
		public static float unscaledTime { get { return unscaledTimeField; } }
		public static float fixedTime { get { return fixedTimeField; } }
		public static float timeSinceLevelLoad { get { return timeField - levelLoadTime; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.clock.Elapsed.TotalSeconds; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static int frameCount { get; internal set; }
		public static bool inFixedTimeStep { get { return inFixed; } }

		internal static void Reset()
		{
			deltaField = unscaledDeltaField = timeField = unscaledTimeField = fixedTimeField = levelLoadTime = 0f;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			frameCount = 0;
		}
	}
}
