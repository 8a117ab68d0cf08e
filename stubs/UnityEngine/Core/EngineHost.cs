// Stand-in for the engine's player: the object registry, script messages, coroutines, Invoke and Destroy (the loop itself is in EngineHost.Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();

		sealed class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static bool started;   // the first scene is up: AddComponent wakes scripts at once
		internal static int buildDepth; // inside a scene build or an Instantiate: scripts wake when it ends
		static bool Deferring { get { return !started || buildDepth > 0; } }

		// ---- registry ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static bool IsLive(GameObject go)
		{
			if (ReferenceEquals(go, null) || go.destroyed) return false;
			return !go.transform.root.gameObject.template;
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			foreach (GameObject g in objects.ToArray()) if (IsLive(g)) yield return g;
		}

		internal static IEnumerable<Object> LiveObjects(Type type)
		{
			bool wantGo = type.IsAssignableFrom(typeof(GameObject));
			foreach (GameObject g in LiveGameObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (wantGo) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- script life ----

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (Deferring) pendingAwake.Add(mb);
			else if (IsLive(c.go) && c.go.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null);
		}

		// Wakes the scripts that were added while waking was held back (during a build, before the start).
		internal static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				MonoBehaviour[] list = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour mb in list)
					if (!mb.destroyed && !mb.awoken && IsLive(mb.go) && mb.go.activeInHierarchy) Wake(mb);
			}
		}

		// Runs a change of active state or parent and sends OnEnable/OnDisable (and a first Awake) where it changed.
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			go.Collect(tree, true);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			if (Deferring || !IsLive(go)) return;
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				bool now = g.activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (now) { if (g.activeInHierarchy) Wake(mb); }
					else
					{
						if (mb.awoken && mb.enabledField) Call(mb, "OnDisable", null);
						StopCoroutines(mb, co => true);
					}
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledField == value) return;
			b.enabledField = value;
			if (!(b is MonoBehaviour mb) || Deferring || !mb.awoken || mb.destroyed || !IsLive(mb.go) || !mb.go.activeInHierarchy) return;
			Call(mb, value ? "OnEnable" : "OnDisable", null);
		}

		// Start for every script that is awake, active and enabled and has not started yet.
		internal static void RunStarts()
		{
			for (int round = 0; round < 10; round++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awoken || !Receives(mb)) continue;
					mb.started = any = true;
					Call(mb, "Start", null);
				}
				if (!any) return;
			}
		}

		static bool Receives(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabledField && mb.awoken && IsLive(mb.go) && mb.go.activeInHierarchy;
		}

		// Sends a loop message (Update, LateUpdate, FixedUpdate, OnApplicationQuit...) to every running script.
		internal static void Broadcast(string message, object arg, bool needStarted)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!Receives(mb) || (needStarted && !mb.started)) continue;
				MethodInfo m = FindMethod(mb.GetType(), message, arg != null ? 1 : 0);
				if (m == null || m.GetParameters().Length != (arg != null ? 1 : 0)) continue;
				Call(mb, message, arg);
			}
		}

		// ---- reflection ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name on the type or its bases, any visibility; with one argument given a one-parameter
		// method is preferred, otherwise one without parameters.
		public static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && best == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1) continue;
					if (best == null || (n == argCount && best.GetParameters().Length != argCount)) best = m;
				}
			}
			methodCache[key] = best;
			return best;
		}

		// Calls a message on one object; an IEnumerator result runs as a coroutine. False when there is no such method.
		internal static bool Call(object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name, arg != null ? 1 : 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : arg != null ? Convert(arg, pt) : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		static object Convert(object value, Type type)
		{
			try { return System.Convert.ChangeType(value, type); }
			catch (Exception) { return type.IsValueType ? Activator.CreateInstance(type) : null; }
		}

		// SendMessage: the method on every script of the GameObject (enabled or not). False when none had it.
		internal static bool SendTo(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= Call(c, name, arg);
			return any;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy && IsLive(owner.go))
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
		}

		// Runs the coroutine up to its next wait.
		static void Step(Coroutine co)
		{
			co.stepFrame = Time.frameCount;
			co.wait = null;
			while (!co.done && co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; break; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = y;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		static readonly Dictionary<Type, PropertyInfo> isDoneCache = new Dictionary<Type, PropertyInfo>();

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return phase == 2;
			if (w is WaitForFixedUpdate) return phase == 1;
			if (phase != 0 || co.stepFrame == Time.frameCount) return false;
			switch (w)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= co.resumeAt;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
			}
			Type t = w.GetType();
			if (!isDoneCache.TryGetValue(t, out PropertyInfo p)) isDoneCache[t] = p = t.GetProperty("isDone", typeof(bool));
			return p == null || (bool)p.GetValue(w);
		}

		// phase 0: after Update; 1: after a fixed step; 2: end of frame.
		internal static void RunCoroutines(int phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed) { co.done = true; continue; }
				if (Ready(co, phase)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (!Call(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

		internal static void RunDestroyQueue()
		{
			foreach (var d in destroyQueue.ToArray())
			{
				if (d.time > Time.time) continue;
				destroyQueue.Remove(d);
				if (d.obj) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				go.Collect(tree, true);
				bool live = IsLive(go);
				if (live)
				{
					foreach (GameObject g in tree)
						if (g.activeInHierarchy)
							foreach (Component c in g.components.ToArray())
								if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && mb.enabledField) Call(mb, "OnDisable", null);
					foreach (GameObject g in tree)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Call(mb, "OnDestroy", null);
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
				}
				go.transform.SetParentRaw(null);
				objects.RemoveAll(o => o.destroyed);
				return;
			}
			if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && IsLive(comp.go) && mb.awoken)
				{
					if (mb.enabledField && comp.go.activeInHierarchy) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				Forget(comp);
				comp.go?.components.RemoveAll(x => ReferenceEquals(x, comp));
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.RemoveAll(x => ReferenceEquals(x, mb));
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
			}
		}
	}
}
