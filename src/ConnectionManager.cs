/*
 * Starts and supervises the server connection. Initialize reads BuildSettings, asks the discovery
 * service for a server list, picks one at random and connects through ArkNet. Queued connection
 * states then drive the IsConnecting, IsConnected and IsError flags and trigger reconnects.
 * Commands go out directly, as parallel coroutines via SendSyncCallback, or one at a time via
 * SendSyncQueue, whose clock waits out any connection attempt.
 */
using MelbeRix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectionManager : Singleton<ConnectionManager>
{
	public static bool isProductionEnvironment = true;
	public bool IsConnecting;
	public bool IsConnected;
	public bool IsError;
	public bool IsOfflineMode;
	public bool IsReconnectable;
	public TextAsset addressJson;
	public ArkNet arknet;
	public ArkNetTaskQueue arknetTaskQueue;
	public float limitTimeOut = 10f;
	private string ipv4 = "localhost";
	private string ipv6 = "::1";
	private int port = 6969;
	private string platform = "Android";
	private Coroutine currentCoroutine;
	private bool isClocking;
	private float delay;
	private Queue<Func<Coroutine>> coroutineList = new Queue<Func<Coroutine>>();

	private void Awake()
	{
		Singleton<ConnectionManager>.Instance = this;
		StartCoroutine(Initialize());
	}

	private IEnumerator Initialize()
	{
		if (addressJson == null)
		{
			addressJson = Resources.Load<TextAsset>("BuildSettings");
		}
		IsConnecting = true;
		// This must be set before Connect, because the connection starts queueing states as soon
		// as it is created.
		arknetTaskQueue.OnReceiveState = OnReceiveState;
		JObject json = JObject.Parse(addressJson.text);
		string project = Application.productName;
		platform = json["Platform"].ToString();
		// Port gates the override. Without it, stored IPv4 and IPv6 values are ignored; with it, a
		// missing IPv4 or IPv6 keeps the default.
		if (json["Port"] != null) { ipv4 = (string)json["IPv4"] ?? ipv4; ipv6 = (string)json["IPv6"] ?? ipv6; port = (int)json["Port"]; }
		VersionCheck.Version version = VersionCheck.ParseClientVersionData(json);
		Debug.Log("Version is: " + VersionCheck.ToString(version));
		// DiscoverService() only creates the iterator here. Its download runs inside the
		// DiscoveryService constructor, after the lookup address has been built.
		DiscoveryService ds = new DiscoveryService(project, platform, VersionCheck.ToString(version), this, DiscoveryService.DiscoverService());
		yield return ds.coroutine;
		// The string -1 marks a failed lookup, and the default or BuildSettings address is used
		// instead.
		if (ds.result.ToString() == "-1")
		{
			Connect();
		}
		else
		{
			Debug.Log("Prod: " + JObject.Parse(ds.result.ToString())["environment"].ToString());
			if (JObject.Parse(ds.result.ToString())["environment"].ToString() != "prd")
			{
				isProductionEnvironment = false;
			}
			JArray serversArr = (JArray)JObject.Parse(ds.result.ToString())["servers"];
			// Random.Range with integers excludes the upper bound, so any index from 0 to Count -
			// 1 can be chosen.
			JObject jobj = (JObject)serversArr[UnityEngine.Random.Range(0, serversArr.Count)];
			ipv4 = jobj["ipv4"].ToString();
			ipv6 = jobj["ipv6"].ToString();
			port = Convert.ToInt32(jobj["port"].ToString());
			Connect();
		}
	}

	public void Connect()
	{
		arknet.Initialize(ipv4, ipv6, port, arknetTaskQueue);
	}

	public TCPRequest Send(string command, JArray parameters = null)
	{
		return arknet.Send(command, parameters);
	}

	public void SendSyncCallback(string cmd, JArray data, Action<bool, JObject> callback)
	{
		StartCoroutine(SendSync(cmd, data, callback));
	}

	public void SendSyncCallback(string cmd, JArray data, Action<bool, JArray> callback)
	{
		StartCoroutine(SendSync(cmd, data, callback));
	}

	public void SendSyncCallback(string cmd, JArray data, Action<bool, JValue> callback)
	{
		StartCoroutine(SendSync(cmd, data, callback));
	}

	private IEnumerator SendSync(string cmd, JArray data, Action<bool, JObject> callback)
	{
		TCPRequest request = Singleton<ConnectionManager>.Instance.Send(cmd, data);
		// Counting down unscaled frame time keeps the limitTimeOut window (10 seconds unless
		// changed) independent of Time.timeScale. On expiry the callback gets false and null.
		float timeout = limitTimeOut;
		while (!request.isDone)
		{
			timeout -= Time.unscaledDeltaTime;
			if (timeout < 0f)
			{
				if (callback != null)
				{
					callback(arg1: false, null);
				}
				yield break;
			}
			yield return null;
		}
		// A send without a connection and a reply carrying an error key both end here as a
		// failure.
		if (request.HasFailed)
		{
			Debug.LogError($"Failed to send command: {cmd}");
			if (callback != null)
			{
				callback(arg1: false, null);
			}
		}
		else
		{
			// Only the object form of the r field is passed on; a reply whose r is an array or a
			// plain value yields true with null.
			JObject result = request.JObjResult;
			if (callback != null)
			{
				callback(arg1: true, result);
			}
		}
	}

	private IEnumerator SendSync(string cmd, JArray data, Action<bool, JArray> callback)
	{
		TCPRequest request = Singleton<ConnectionManager>.Instance.Send(cmd, data);
		float timeout = limitTimeOut;
		while (!request.isDone)
		{
			timeout -= Time.unscaledDeltaTime;
			if (timeout < 0f)
			{
				if (callback != null)
				{
					callback(arg1: false, null);
				}
				yield break;
			}
			yield return null;
		}
		if (request.HasFailed)
		{
			Debug.LogError($"Failed to send command: {cmd}");
			if (callback != null)
			{
				callback(arg1: false, null);
			}
		}
		else
		{
			// Same flow as the JObject overload, reading the array form of r.
			JArray result = request.JArrayResult;
			if (callback != null)
			{
				callback(arg1: true, result);
			}
		}
	}

	private IEnumerator SendSync(string cmd, JArray data, Action<bool, JValue> callback)
	{
		TCPRequest request = Singleton<ConnectionManager>.Instance.Send(cmd, data);
		float timeout = limitTimeOut;
		while (!request.isDone)
		{
			timeout -= Time.unscaledDeltaTime;
			if (timeout < 0f)
			{
				if (callback != null)
				{
					callback(arg1: false, null);
				}
				yield break;
			}
			yield return null;
		}
		if (request.HasFailed)
		{
			Debug.LogError($"Failed to send command: {cmd}");
			if (callback != null)
			{
				callback(arg1: false, null);
			}
		}
		else
		{
			// Same flow, reading the plain-value form of r.
			JValue result = request.JValueResult;
			if (callback != null)
			{
				callback(arg1: true, result);
			}
		}
	}

	private void OnReceiveState(ArkNetConnectionState state)
	{
		switch (state)
		{
		case ArkNetConnectionState.Connecting:
			IsConnecting = true;
			IsConnected = false;
			IsError = false;
			Debug.Log("Connecting");
			break;
		case ArkNetConnectionState.ConnectedAndListening:
			IsConnected = true;
			IsConnecting = false;
			Debug.Log("Connected And Listening");
			break;
		// A timeout always reconnects, whereas an error reconnects only when IsReconnectable is
		// set.
		case ArkNetConnectionState.TimeOut:
			Debug.LogWarning("Connection Timed Out");
			IsConnecting = false;
			Connect();
			break;
		case ArkNetConnectionState.Error:
			Debug.LogError("Connection Error");
			IsError = true;
			IsConnecting = false;
			if (IsReconnectable)
			{
				Connect();
			}
			break;
		}
	}

	/// <summary>
	/// Runs queued sends strictly one after another. Each one waits until no connection attempt is
	/// in progress and runs to completion, then a pause of about 0.1 seconds of unscaled time
	/// follows. isClocking stops a second clock from starting while this one drains the queue.
	/// </summary>
	private IEnumerator StartClock()
	{
		isClocking = true;
		while (coroutineList.Count > 0)
		{
			while (IsConnecting)
			{
				yield return null;
			}
			currentCoroutine = coroutineList.Dequeue()();
			yield return currentCoroutine;
			delay = 0.1f;
			while (delay > 0f)
			{
				yield return null;
				delay -= Time.unscaledDeltaTime;
			}
		}
		isClocking = false;
		yield break;
	}

	public void SendSyncQueue(string cmd, JArray data, Action<bool, JObject> callback)
	{
		// The send is wrapped in a factory, so its coroutine starts only when the clock dequeues
		// it and not at enqueue time.
		coroutineList.Enqueue(() => StartCoroutine(SendSync(cmd, data, callback)));
		if (!isClocking)
		{
			StartCoroutine(StartClock());
		}
	}

	public void SendSyncQueue(string cmd, JArray data, Action<bool, JArray> callback)
	{
		coroutineList.Enqueue(() => StartCoroutine(SendSync(cmd, data, callback)));
		if (!isClocking)
		{
			StartCoroutine(StartClock());
		}
	}

	public void SendSyncQueue(string cmd, JArray data, Action<bool, JValue> callback)
	{
		coroutineList.Enqueue(() => StartCoroutine(SendSync(cmd, data, callback)));
		if (!isClocking)
		{
			StartCoroutine(StartClock());
		}
	}
}
