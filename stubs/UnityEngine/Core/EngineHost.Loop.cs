// Stand-in for the engine's player loop: scenes, prefabs, real-time frames (60/s, FixedUpdate 50/s) and the typed lines that stand in for the touch screen.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);

		// Other stand-ins clear their own static state here.
		public static event Action OnReset;

		internal static int activeScene = -1;
		static int pendingScene = -1;
		static readonly List<(int index, AsyncOperation op)> sceneOps = new List<(int, AsyncOperation)>();
		static bool quit;
		static double lastFrame;
		static float fixedAccumulator;
		const double FrameTime = 1.0 / 60.0;

		public static bool Quitting { get { return quit; } }

		// ---- what the start registers ----

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.template = true;
			return go;
		}

		public static void RegisterPrefab(string resourcesPath, Object asset) { prefabs[resourcesPath] = asset; }

		internal static string SceneName(int index) { return scenes.TryGetValue(index, out var s) ? s.name : null; }
		internal static int SceneIndex(int index)
		{
			if (scenes.ContainsKey(index)) return index;
			Debug.LogError("Scene with build index " + index + " couldn't be loaded");
			return -1;
		}
		internal static int SceneIndex(string name)
		{
			foreach (var kv in scenes) if (kv.Value.name == name) return kv.Key;
			Debug.LogError("Scene '" + name + "' couldn't be loaded");
			return -1;
		}

		internal static void QueueSceneLoad(int index, AsyncOperation op)
		{
			if (index < 0) return;
			if (op == null) pendingScene = index;
			else sceneOps.Add((index, op));
		}

		// Destroys every object not kept with DontDestroyOnLoad, then builds the scene and wakes its scripts.
		static void LoadSceneNow(int index)
		{
			foreach (GameObject g in LiveGameObjects())
				if (!g.destroyed && g.transform._parent == null && !g.dontDestroy) DestroyNow(g);
			activeScene = index;
			Time.levelLoadTime = Time.timeField;
			buildDepth++;
			try { scenes[index].build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { buildDepth--; }
			if (started) FlushAwake();
			SceneManager.RaiseLoaded(SceneManager.GetActiveScene());
		}

		// ---- the loop ----

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
			scenes.Clear(); prefabs.Clear(); Commands.Clear(); sceneOps.Clear();
			started = false; buildDepth = 0; activeScene = -1; pendingScene = -1; quit = false; fixedAccumulator = 0f;
			Application.quitting = false;
			Time.Reset(); Input.Reset(); PlayerPrefs.Unload(); Resources.Reset(); SceneManager.Reset();
			lastFrame = clock.Elapsed.TotalSeconds;
			OnReset?.Invoke();
		}

		public static void Boot()
		{
			if (!scenes.ContainsKey(0)) throw new InvalidOperationException("no scene 0 registered");
			LoadSceneNow(0);
			started = true;
			FlushAwake();
			lastFrame = clock.Elapsed.TotalSeconds;
		}

		public static void Frame()
		{
			double now = clock.Elapsed.TotalSeconds;
			if (lastFrame + FrameTime > now) { Thread.Sleep(TimeSpan.FromSeconds(lastFrame + FrameTime - now)); now = clock.Elapsed.TotalSeconds; }
			float dt = (float)Math.Min(now - lastFrame, Time.maximumDeltaTime);
			lastFrame = now;
			Time.unscaledDeltaField = dt;
			Time.deltaField = dt * Time.timeScale;
			Time.timeField += Time.deltaField;
			Time.unscaledTimeField += dt;
			Time.frameCount++;
			started = true;

			FlushAwake();
			RunStarts();

			float step = Time.fixedDeltaTime;
			fixedAccumulator = Math.Min(fixedAccumulator + Time.deltaField, step * 8f);
			while (step > 0f && fixedAccumulator >= step)
			{
				fixedAccumulator -= step;
				Time.fixedTimeField += step;
				Time.inFixed = true;
				try
				{
					Broadcast("FixedUpdate", null, true);
					try { Physics2D.Simulate(step); } catch (Exception e) { Debug.LogException(e); }
					RunCoroutines(1);
				}
				finally { Time.inFixed = false; }
			}

			Broadcast("Update", null, true);
			RunInvokes();
			RunCoroutines(0);
			if (sceneOps.Count > 0)
			{
				var (index, op) = sceneOps[0];
				op.activate = () => pendingScene = index;
				if (op.Advance()) sceneOps.RemoveAt(0);
			}
			RunStarts(); // scripts switched on during Update start before their first LateUpdate
			Broadcast("LateUpdate", null, true);
			RunCoroutines(2);
			RunDestroyQueue();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadSceneNow(index);
				lastFrame = clock.Elapsed.TotalSeconds;
			}
		}

		// Application.Quit: OnApplicationQuit to every script, the prefs saved, and the loop ends.
		internal static void QuitNow()
		{
			Broadcast("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
			quit = true;
		}

		// Loads scene 0, then runs frames; between frames, one typed line at a time.
		public static void Run(TextReader input)
		{
			ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
			bool ended = false;
			Thread reader = new Thread(() =>
			{
				string l;
				try { while ((l = input.ReadLine()) != null) lines.Enqueue(l); }
				catch (IOException) { }
				Volatile.Write(ref ended, true);
			}) { IsBackground = true };
			reader.Start();
			Boot();
			while (!quit)
			{
				Frame();
				if (quit) break;
				if (lines.TryDequeue(out string line)) Execute(line);
				else if (Volatile.Read(ref ended) && lines.IsEmpty) Application.Quit();
			}
			Console.Out.Flush();
		}

		// ---- typed lines ----

		public static void Execute(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			Console.Out.WriteLine("> " + line);
			int sp = line.IndexOfAny(new[] { ' ', '\t' });
			string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd.ToLowerInvariant())
			{
				case "wait":
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) { Console.Out.WriteLine("wait: seconds expected"); return; }
					double end = clock.Elapsed.TotalSeconds + s;
					while (!quit && clock.Elapsed.TotalSeconds < end) Frame();
					return;
				case "press": Input.Press(); return;
				case "release": Input.Release(); return;
				case "back": Input.Back(); return;
				case "quit": Application.Quit(); return;
				case "pause": Broadcast("OnApplicationFocus", false, false); Broadcast("OnApplicationPause", true, false); return;
				case "resume": Broadcast("OnApplicationPause", false, false); Broadcast("OnApplicationFocus", true, false); return;
				case "call": CallCommand(rest); return;
			}
			if (Commands.TryGetValue(cmd, out Action<string> action))
			{
				try { action(rest); }
				catch (Exception e) { Debug.LogException(e); }
			}
			else Console.Out.WriteLine("unknown command: " + cmd + " (call, press, release, wait, back, pause, resume, quit, " + string.Join(", ", Commands.Keys) + ")");
		}

		static List<string> Split(string s)
		{
			List<string> parts = new List<string>();
			StringBuilder cur = null;
			bool quoted = false;
			foreach (char ch in s)
			{
				if (ch == '"') { quoted = !quoted; cur = cur ?? new StringBuilder(); continue; }
				if (!quoted && char.IsWhiteSpace(ch)) { if (cur != null) { parts.Add(cur.ToString()); cur = null; } continue; }
				(cur = cur ?? new StringBuilder()).Append(ch);
			}
			if (cur != null) parts.Add(cur.ToString());
			return parts;
		}

		// call <object> <method> [args]: what a button bound to that method does.
		static void CallCommand(string rest)
		{
			List<string> parts = Split(rest);
			if (parts.Count < 2) { Console.Out.WriteLine("call: usage: call <object> <method> [args]"); return; }
			string who = parts[0], what = parts[1];
			List<string> args = parts.GetRange(2, parts.Count - 2);
			List<Component> targets = FindTargets(who);
			if (targets.Count == 0) { Console.Out.WriteLine("call: no object " + who); return; }
			foreach (Component c in targets)
			{
				MethodInfo m = PickMethod(c.GetType(), what, args.Count);
				if (m == null) continue;
				object[] values;
				try { values = ConvertArgs(m, args); }
				catch (Exception e) { Console.Out.WriteLine("call: bad arguments for " + what + ": " + e.Message); return; }
				try
				{
					object result = m.Invoke(m.IsStatic ? null : c, values);
					if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
					else if (m.ReturnType != typeof(void)) Console.Out.WriteLine("= " + (result ?? "null"));
				}
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				return;
			}
			Console.Out.WriteLine("call: " + who + " has no method " + what);
		}

		// The components to search: those of the GameObject of that name, else the components of that type (and theirs), active ones first.
		// `name#N` takes the Nth of those objects alone, in the order they were made (a list's cards in the order it shows them).
		static List<Component> FindTargets(string who)
		{
			List<Component> list = new List<Component>();
			int hash = who.LastIndexOf('#'), place = 0, seen = 0;
			if (hash > 0 && int.TryParse(who.Substring(hash + 1), out place) && place > 0) who = who.Substring(0, hash);
			foreach (bool active in new[] { true, false })
				foreach (GameObject g in LiveGameObjects())
				{
					if (g.activeInHierarchy != active) continue;
					List<Component> typed = g.components.FindAll(c => c.GetType().Name == who && !c.destroyed);
					if (g.name != who && typed.Count == 0) continue;
					if (place > 0 && ++seen != place) continue;
					if (g.name == who) list.AddRange(g.components);
					foreach (Component c in typed) { list.Add(c); list.AddRange(g.components); }
				}
			list.RemoveAll(c => c.destroyed);
			return list;
		}

		static MethodInfo PickMethod(Type type, string name, int argc)
		{
			MethodInfo loose = null;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					int required = 0;
					foreach (ParameterInfo p in ps) if (!p.IsOptional) required++;
					if (argc >= required && argc <= ps.Length) return m;
					if (ps.Length == 1 && ps[0].ParameterType == typeof(string) && argc > 1) loose = m;
				}
			return loose;
		}

		static object[] ConvertArgs(MethodInfo m, List<string> args)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && args.Count > 1) return new object[] { string.Join(" ", args) };
			object[] values = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				values[i] = i < args.Count ? ConvertArg(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
			return values;
		}

		static object ConvertArg(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (s == "null" && !t.IsValueType) return null;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return s == "1" || bool.Parse(s == "0" ? "false" : s);
			if (typeof(Object).IsAssignableFrom(t))
			{
				foreach (Component c in FindTargets(s))
				{
					if (t == typeof(GameObject)) return c.gameObject;
					if (t.IsInstanceOfType(c)) return c;
				}
				throw new ArgumentException("no " + t.Name + " " + s);
			}
			return System.Convert.ChangeType(s, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
		}
	}
}
