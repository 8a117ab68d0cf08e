/*
 * Reads the client's version from a bundled BuildSettings JSON resource, asks the server for its
 * version over an ArkNet connection, and records whether the two agree. CheckVersion starts a
 * coroutine that polls the request once per frame. Other code learns the outcome through
 * hasVersionBeenChecked and isVersionValid, and isVersionValid only means something once
 * hasVersionBeenChecked is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;


public class VersionCheck : MonoBehaviour
{
	public struct Version
	{
		public int major;
		public int minor;
		public int build;
		public int revision;
	}

	public Version clientVersion { get; private set; }
	public Version serverVersion { get; private set; }

	public bool hasVersionBeenChecked = false;
	public bool isVersionValid = false;


	public void CheckVersion(ArkNet connection)
	{
		StartCoroutine(VersionCheckRoutine(connection));
	}

	IEnumerator VersionCheckRoutine(ArkNet connection)
	{
		// Cleared first so that a rerun reads as pending until it finishes. If the request fails,
		// the coroutine exits early and this stays false.
		hasVersionBeenChecked = false;
		isVersionValid = false;

		// Get client version
		TextAsset ta = Resources.Load<TextAsset>("BuildSettings");
		JObject obj = JObject.Parse(ta.text);
		clientVersion = ParseClientVersionData(obj);

		TCPRequest request = null;

		// Check server version
		request = connection.Send("GETVERSIONANDROID", null);
		// The loop ends only when request.isDone turns true.
		while (!request.isDone)
		{
			yield return new WaitForEndOfFrame();
		}

		// If server version check failed, abort version check
		if (request.HasFailed)
		{
			yield break;
		}

		// Otherwise, parse server version
		serverVersion = ParseServerVersionData(request.JObjResult);

		// If client version and server version do not match, then cancel login
		// Not if this is a development version though, then allow login
		if (clientVersion.major == serverVersion.major &&
			clientVersion.minor == serverVersion.minor &&
			clientVersion.build == serverVersion.build &&
			clientVersion.revision == serverVersion.revision)
		{
			isVersionValid = true;
		}
		else if (Debug.isDebugBuild)
		{
			isVersionValid = true;
			Debug.LogWarning("Client and Server Version mismatched. Allowed to login since you're using a Development version!");
			Debug.LogWarning("Server Version: " + GetServerVersion() + " | Client Version: " + GetClientVersion());
		}
		hasVersionBeenChecked = true;
	}

	/// <summary>
	/// Both parsers expect integer Major, Minor, Build and Revision keys and read them the same
	/// way.
	/// </summary>
	public static Version ParseClientVersionData(JObject inJson)
	{
		Version outVersion;
		outVersion.major = (int)inJson["Major"];
		outVersion.minor = (int)inJson["Minor"];
		outVersion.build = (int)inJson["Build"];
		outVersion.revision = (int)inJson["Revision"];
		return outVersion;
	}

	public static Version ParseServerVersionData(JObject inJson)
	{
		Version outVersion;
		outVersion.major = (int)inJson["Major"];
		outVersion.minor = (int)inJson["Minor"];
		outVersion.build = (int)inJson["Build"];
		outVersion.revision = (int)inJson["Revision"];
		return outVersion;
	}

	public string GetServerVersion()
	{
		return serverVersion.major +
			"." + serverVersion.minor +
			"." + serverVersion.build +
			"." + serverVersion.revision;
	}

	public string GetClientVersion()
	{
		return clientVersion.major +
			"." + clientVersion.minor +
			"." + clientVersion.build +
			"." + clientVersion.revision;
	}

	public static string ToString(Version inVersion)
	{
		return inVersion.major +
			"." + inVersion.minor +
			"." + inVersion.build +
			"." + inVersion.revision;
	}
}
