/*
 * Counts frames that run far below the target frame rate and is driven by the shared
 * JalnovexUpdate loop.
 */
using System;
using UnityEngine;

public class JalnovexFPSLog : JalnovexBehavior, IJalnovexUpdate {
	public float lastRealTimeLagStart;
	public float fps;
	public int spike;

	[Range (0, 1f)]
	public float logSpikePercentFPS = 0.5f;
	float applicationFPS = 60f;

	void OnEnable () {
		Singleton<JalnovexUpdate>.Instance.Add (this);
	}

	void OnDisable () {
        if (Singleton<JalnovexUpdate>.Instance != null)
        {
            Singleton<JalnovexUpdate>.Instance.Remove(this);
        }
    }

    void Start() {
		applicationFPS = Application.targetFrameRate;
	}

	public void JalnovexUpdate () {
		fps = 1f / Time.unscaledDeltaTime;

		// The limit is targetFrameRate times logSpikePercentFPS. At 60 and 0.5, any frame under 30
		// fps (about 33 ms) adds a spike and records its real time.
		if (fps < applicationFPS * logSpikePercentFPS) {
			spike ++;
			lastRealTimeLagStart = Time.realtimeSinceStartup;
		}
	}
}
