// Stand-in for UnityEngine.Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static partial class Debug
	{
		// The program stands for the shipped player, not a development build.
		public static bool isDebugBuild { get { return false; } }

		static void Write(LogType type, string text)
		{
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[warning] " : "[error] ";
			Console.Out.WriteLine(prefix + text);
			Application.RaiseLog(text, type == LogType.Exception ? Environment.StackTrace : "", type);
		}

		public static void Log(object message) { Write(LogType.Log, Str(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Str(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }

		static string Str(object o) { return o == null ? "Null" : o.ToString(); }
	}
}
