/*
 * Plays background music and sound effects by clip name, but only while the player's music and
 * sound toggles allow it. Awake builds one looping music source and one source per effect clip,
 * under two child objects. Start caches the options, and the static methods reach all of it
 * through Instance. A pause can fade the music out first.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	/// <summary>
	/// Cached in Start and read by every static method, so these methods must not be called before
	/// Start has run.
	/// </summary>
	static GameOption.GameOptionProperty optionProperty; 

	public static SoundManager Instance;
	public AudioClip[] BGM;
	public AudioClip[] SFX;
	
	GameObject poolBGM;
	GameObject poolSFX;
	
	AudioSource sourceBGM;
	AudioSource[] sourceSFX;

	string _lastBGM = "";
	public static string LastBGM
	{
		get { return Instance._lastBGM; }
	}

	/// <summary>
	/// Sets the instance and creates the audio sources.
	/// </summary>
	void Awake(){
		// Only the first object to wake claims Instance; a later one still builds its own sources,
		// but static calls never reach them.
		if(!Instance)
			Instance = this;

		poolBGM = new GameObject();
		poolBGM.name = "BGM";
		poolBGM.transform.parent = this.transform;
		
		poolSFX = new GameObject();
		poolSFX.name = "SFX";
		poolSFX.transform.parent = this.transform;
		
		sourceSFX = new AudioSource[SFX.Length];

		// The source at index i plays SFX[i], so each clip has its own source: different sounds
		// can overlap, while playing the same one again restarts it.
		for(int Index=0;Index<SFX.Length;Index++){
			sourceSFX[Index] = poolSFX.AddComponent<AudioSource>();
			sourceSFX[Index].playOnAwake = false;
			sourceSFX[Index].clip = SFX[Index];
		}

		sourceBGM = poolBGM.AddComponent<AudioSource>();
		sourceBGM.playOnAwake = false;
		sourceBGM.loop = true;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		optionProperty = Singleton<GameOption>.Instance.optionProperty;
	}


	/// <summary>
	/// Play the sfx with the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public static void PlaySFX(string name){
        if (!optionProperty.OptionSFX)
            return;


		foreach(AudioSource s in Instance.sourceSFX){
			if(s.clip.name == name){

				if(s!=null){
					s.Play();
				}

				break;
			}
		}
	}
	
	/// <summary>
	/// Stops the sfx.
	/// </summary>
	public static void StopSFX(){
        if (!optionProperty.OptionSFX)
            return;
        

		foreach(AudioSource s in Instance.sourceSFX){
			if( s != null)
				s.Stop();
		}
	}

	/// <summary>
	/// Ares the sfx playing.
	/// </summary>
	/// <returns><c>true</c>, if sfx playing was ared, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public static  bool IsSFXPlaying(string name){
        if (!optionProperty.OptionSFX)
            return false;
        
		
		foreach(AudioSource s in Instance.sourceSFX){
			if(s.clip.name == name && s != null && s.isPlaying){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Play the BG music using name.
	/// </summary>
	/// <param name="name">Name.</param>
	public static void PlayBGM(string name){
        // Stored before the option check, so LastBGM keeps the requested name even while music is
        // off or when no clip matches.
        Instance._lastBGM = name;

        if (!optionProperty.OptionBGM)
            return;

		foreach(AudioClip clip in Instance.BGM){
			if(clip.name == name){
				// Volume goes back to 1 here and in UnpauseBGM because a faded pause leaves it
				// near zero.
				Instance.StopAllCoroutines();
				Instance.sourceBGM.volume = 1f;
				Instance.sourceBGM.clip = clip;
				Instance.sourceBGM.time = 0.0f;
				Instance.sourceBGM.Play();
				break;
			}
		}
	}
	
	/// <summary>
	/// Pauses the BG music.
	/// </summary>
	public static void PauseBGM(float fadeTime){
        if (!optionProperty.OptionBGM)
            return;

		if(fadeTime > 0.0f)
		{
			Instance.StartCoroutine(Instance.FadeBGM(fadeTime));
		}
		else
		{
			Instance.sourceBGM.Pause();
		}
	}
	
	/// <summary>
	/// Unpauses the BG music.
	/// </summary>
	public static void UnpauseBGM(){
        if (!optionProperty.OptionBGM)
            return;
        
		Instance.StopAllCoroutines();
		Instance.sourceBGM.volume = 1f;
		Instance.sourceBGM.Play();
	}

	/// <summary>
	/// Fades the BGM.
	/// </summary>
	IEnumerator FadeBGM(float time){
        if (!optionProperty.OptionBGM)
            yield break;
        
		float startVolume = sourceBGM.volume;
		float startTime = Time.realtimeSinceStartup;
		float t;
		// t is the elapsed share of the fade in real time, so the time scale does not slow it;
		// with time 2 and start volume 1, after 0.5 s t is 0.25 and the volume is 0.75.
		while((t = (Time.realtimeSinceStartup - startTime) / time) < 1.0f){
			sourceBGM.volume = (1.0f-t) * startVolume;
			yield return 0;
		}

		sourceBGM.Pause();
	}
}
