/*
 * Downloads a maintenance flag from a URL and remembers a successful result. Load starts the
 * Download coroutine unless an earlier load succeeded. Download strips blank lines from the body,
 * sets isMaintenance when the body is exactly "1", and reports success or failure to the stored
 * callback.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class MaintenanceControl : MonoBehaviour
{
	public static string response;
	[HideInInspector] public bool isLoading;
	[HideInInspector] public bool isLoadSuccess;
	[HideInInspector] public bool isMaintenance;
	Coroutine loadCoroutine;
	Action<bool> actionCallback;
	[SerializeField] [Range(1, 60)] float waitingTime = 5f;

	void Awake()
	{
		Singleton<MaintenanceControl>.Instance = this;

		isLoadSuccess = false;
	}

	public void Load(string url, Action<bool> callback)
	{
		// After one success no further download happens, even when a different URL is passed.
		if(isLoadSuccess)
		{
			callback(true);

			return;
		}

		actionCallback = callback;

		loadCoroutine = StartCoroutine(Download(url));
	}

	/// <summary>
	/// A stopped load never calls its callback.
	/// </summary>
	public void StopLoad()
	{
		if(isLoading && loadCoroutine != null)
		{
			isLoading = false;

			StopCoroutine(loadCoroutine);

			loadCoroutine = null;
		}
	}

	IEnumerator Download(string url)
	{
		isLoading = true;

		WWW www = new WWW(url);

		float waitStartTime = Time.time;
		while(!www.isDone)
		{
			if(Time.time - waitStartTime > waitingTime)
			{
				www.Dispose();

				actionCallback(false);

				isLoading = false;
				isLoadSuccess = false;

				yield break;
			}

			yield return null;
		}

		if(string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
		{
			// Removes whitespace-only lines with their newlines, then trims the end, so "1\n\n"
			// becomes "1".
			response = Regex.Replace(www.text, @"^\s*$\n", string.Empty, RegexOptions.Multiline).TrimEnd();
			www.Dispose();

			// isMaintenance only turns on; a later response of "0" does not clear it.
			isMaintenance = isMaintenance || (response == "1");

			// The callback runs before the flags are updated, so inside it isLoadSuccess is still
			// false.
			actionCallback(true);
			isLoadSuccess = true;
			isLoading = false;
		}
		else
		{
			www.Dispose();
			actionCallback(false);
			isLoadSuccess = false;
			isLoading = false;
		}
	}
}
