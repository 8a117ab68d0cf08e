// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of the object model, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string tag) { return go.tag == tag; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return go.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set { EngineHost.SetEnabled(this, value); }
		}
		public bool isActiveAndEnabled { get { return enabledField && go != null && go.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return EngineHost.StartCoroutine(this, m.Invoke(this, args) as IEnumerator, methodName);
		}
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

		// ---- Invoke ----

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
	}
}
