/*
 * Wraps Everyplay replay recording for the game. It reports whether recording can be used, hands
 * the latest pooled thumbnail to NGUI textures, sprites or materials, and collects metadata in a
 * dictionary. Awake registers it as the Singleton<JalnovexEveryplay> instance.
 */
using System.Collections.Generic;
using UnityEngine;
using RestKit;

public class JalnovexEveryplay : MonoBehaviour
{
	//==================================
	// variable
	//==================================
	public JalnovexEveryplayThumbnailPool	thumbnailPool;

	public Dictionary<string, object>	metaData = new Dictionary<string, object>();

	//==================================
	// prop
	//==================================
	public bool		isSupport
	{
		// Both recording and Everyplay itself must be supported on the device.
		get { return Everyplay.IsRecordingSupported() && Everyplay.IsSupported(); }
	}
	//==================================
	// Unity
	//==================================
	void Awake()
	{
		Singleton<JalnovexEveryplay>.Instance 	= this;
	}
	void Start()
	{
	}
	//==================================
	// Public methods
	//==================================
	public void SetThumbnail(UITexture target)
	{
		target.mainTexture	= thumbnailPool.GetLastThumbnail();
	}
	public void SetThumbnail(UI2DSprite target)
	{
		target.mainTexture	= thumbnailPool.GetLastThumbnail();
	}
	public void SetThumbnail(Material target)
	{
		target.mainTexture	= thumbnailPool.GetLastThumbnail();
	}
	public void StartRecording()
	{
	}
	public void StopRecording()
	{
	}
	public void PauseRecording()
	{
	}
	public void ResumeRecording()
	{
	}
	public void AddMetaData(string key, object val)
	{
		// Adding an existing key overwrites its value instead of throwing, as Dictionary.Add
		// would.
		if (metaData.ContainsKey(key))
		{
			metaData[key]			= val;
		}
		else
		{
			metaData.Add(key, val);
		}
	}
	public void ClearMetaData()
	{
		metaData.Clear();
	}
	public void PublishMedaData()
	{
	}
}
