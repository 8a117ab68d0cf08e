using UnityEngine;
using System.Collections.Generic;

public class GarnoviaEveryplay : MonoBehaviour {
	public UITexture target;
	public Texture2D defaultThumbnail;
	
	public int thumbnailCount = 4;
	public int thumbnailWidth = 128;
	public bool pixelPerfect = false;
	public bool takeRandomShots = true;
	public TextureFormat textureFormat = TextureFormat.RGBA32;
	
	public Texture2D[] thumbnailTextures {get; private set;}
	public int availableThumbnailCount {get; private set;}
	public float aspectRatio {get; private set;}
	public Vector2 thumbnailScale {get; private set;}
	public bool initialized {get; private set;}
	
	public Dictionary<string, object> metaData = new Dictionary<string, object>();
	
	private int currentThumbnailTextureIndex;
	private float nextRandomShotTime;
	
	public static GarnoviaEveryplay Instance = null;
	const string EveryplayThumbnailTargetTag = "EveryplayThumbnailTarget";
	
	void Awake()
	{
		if(!Instance){
			Instance = this;
		}
		else{
			Destroy(gameObject);
		}
	}
	
	void Start () {

	}

	void OnReadyForRecording(bool ready)
	{
		if(ready && Singleton<GameOption>.Instance.optionProperty.OptionEveryplay){
			Initialize();
		}
	}
	
	public void StartRecording()
	{
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|StartRecording|isSupported:"+Everyplay.IsSupported());
		if(Everyplay.IsSupported()){
			Debug.Log("GarnoviaEveryplay|StartRecording");
			Everyplay.StartRecording();
		}
#endif
	}
	
	public void StopRecording()
	{
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|StopRecording|IsRecording:"+Everyplay.IsRecording());
		if(Everyplay.IsRecording()){
			Debug.Log("GarnoviaEveryplay|StopRecording");
			Everyplay.StopRecording();
		}
#endif
	}
	
	public void PauseRecording()
	{
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|PauseRecording|IsRecording:"+Everyplay.IsRecording());
		if(Everyplay.IsRecording()){
			Debug.Log("GarnoviaEveryplay|PauseRecording");
			Everyplay.PauseRecording();
		}
#endif
	}
	
	public void ResumeRecording()
	{
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|ResumeRecording|IsRecordingSupported:"+Everyplay.IsRecordingSupported());		
		if(Everyplay.IsRecordingSupported()){
			Debug.Log("GarnoviaEveryplay|ResumeRecording");
			Everyplay.ResumeRecording();
		}
#endif
	}

	public void Initialize(){
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|Initialize");
		Everyplay.RecordingStarted += OnRecordingStarted;
		Everyplay.ThumbnailReadyAtTextureId += OnThumbnailReady;
		
		// find UITexture with the ID defined by the tag name, if the target is not defined. 
		if(target == null){
			Debug.LogWarning("Please initialze the target. Automatically detecting user c++ texture instance, may not be the best option.");
			GameObject targetObj;
			
			targetObj = GameObject.FindGameObjectWithTag(EveryplayThumbnailTargetTag);
			
			if(targetObj != null){
				target = targetObj.GetComponent<UITexture>();
			}else{
				Debug.LogWarning("No thumbnail UItarget found. Any user code won't work with target.");
			}
		}
		
		if(target != null){
			// Add pixel perfection support to the target.
			if(pixelPerfect){
				if(target.GetComponent<UIImagePixelPerfect>() == null){
					target.gameObject.AddComponent<UIImagePixelPerfect>();
				}
			}else{
				if(target.GetComponent<UIImagePixelPerfect>() != null){
					DestroyImmediate(target.GetComponent<UIImagePixelPerfect>());
				}
			}
		}
		
		aspectRatio = Screen.width / (float)Screen.height;
		
		thumbnailTextures = new Texture2D[thumbnailCount];
		
		for(int i = 0; i < thumbnailCount; i++)
		{
		  thumbnailTextures[i] = new Texture2D(thumbnailWidth, (int)(thumbnailWidth / aspectRatio), textureFormat, false, false);
		 
		  thumbnailTextures[i].Apply(false, true);
		  if(i == 0)
		    Everyplay.SetThumbnailTargetTexture(thumbnailTextures[i]);
		}
		
		thumbnailScale = new Vector2(thumbnailWidth / (float)Mathf.NextPowerOfTwo(thumbnailWidth), (thumbnailWidth / aspectRatio) / Mathf.NextPowerOfTwo((int)(thumbnailWidth / aspectRatio)));
		
		initialized = true;
#endif
	}
	
	void OnRecordingStarted(){
#if !UNITY_STANDALONE
		Everyplay.TakeThumbnail();
#endif
	}
	
	void Update () {
#if !UNITY_STANDALONE
		if(takeRandomShots && Time.time >= nextRandomShotTime){
			nextRandomShotTime = Time.time + Random.Range(27f, 40f);
		}
#endif
	}
	
	void OnThumbnailReady(int id, bool portrait){
#if !UNITY_STANDALONE
		for(int i = 0; i < thumbnailTextures.Length; i++)
		{
		  if(thumbnailTextures[i].GetNativeTextureID() == id)
		  {
		    currentThumbnailTextureIndex = i;
		    Everyplay.SetThumbnailTargetTexture(thumbnailTextures[(i + 1) % thumbnailTextures.Length]);
		  }
		}
		
		target.mainTexture = thumbnailTextures[currentThumbnailTextureIndex];
#endif
	}
	
	void OnDestroy(){
#if !UNITY_STANDALONE
		if(thumbnailTextures != null)
		for(int i = 0; i < thumbnailCount; i++)
		{
		  DestroyImmediate(thumbnailTextures[i]);
		}
		
		Everyplay.ThumbnailReadyAtTextureId -= OnThumbnailReady;
		Everyplay.RecordingStarted -= OnRecordingStarted;
		
		initialized = false;
#endif
	}

	public void LoadThumbnail(System.Action callback = null){
#if !UNITY_STANDALONE
		if(target == null)
		  return;
		
		if(!initialized)
		  return;
		
		target.mainTexture = thumbnailTextures[currentThumbnailTextureIndex];
#endif
	}


	public void AttachMetaData(string key, object val)
	{
		if(metaData.ContainsKey(key)){
			metaData[key] = val;
		}
		else{
			metaData.Add(key, val);
		}
	}
	
	public void ClearMetaData()
	{
		metaData.Clear();
	}
	
	public void PublishMedaData()
	{
#if !UNITY_STANDALONE
		Debug.Log("GarnoviaEveryplay|PublishMedaData");
		Debug.Log("PublishMedaData|metaData.Count:"+metaData.Count);
		Debug.Log("PublishMedaData|IsRecordingSupported:"+Everyplay.IsRecordingSupported());
		 if(metaData.Count > 0 && Everyplay.IsRecordingSupported()){
			Debug.Log("PublishMedaData|IsRecording:"+Everyplay.IsRecording());
			if(Everyplay.IsRecording()){
				Debug.Log("GarnoviaEveryplay|PublishMedaData");
				Everyplay.MergeSessionDeveloperData(metaData);	
			}		
		}
		metaData.Clear();
#endif
	}
}
