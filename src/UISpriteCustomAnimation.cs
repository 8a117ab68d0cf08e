/*
 * Plays a list of named frames on an NGUI sprite, advancing in Update only in play mode. Each
 * frame's delay acts as a rate. At the end it wraps to frame 0 when looping and otherwise stops.
 * Reset rewinds to frame 0 and shows it.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class UISpriteCustomAnimation : MonoBehaviour
{
    [SerializeField] private UISprite mSprite;

    [System.Serializable]
    public struct SpriteList
    {
        public string name;
        /// <summary>
        /// Read as frames per second, so the frame lasts 1/delay seconds: a delay of 4 shows it for
        /// 0.25 s. A delay of zero or less makes Update hold that frame indefinitely.
        /// </summary>
        public float delay;
    }


    [SerializeField] private List<SpriteList> mSpriteList = new List<SpriteList>();
    [SerializeField] private bool mLoop = true;
    [SerializeField] private bool mSnap = true;

    protected bool mActive = true;
    protected float mDelta = 0f;
    protected int mIndex = 0;


    public int frames { get { return mSpriteList.Count; } }

    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }
	
	protected virtual void Update ()
	{
        // At least two frames are needed. ExecuteInEditMode lets Update run in the editor, but
        // Application.isPlaying keeps frames from advancing there.
        if (mActive && mSpriteList.Count > 1 && Application.isPlaying)
        {
            SpriteList frame = this.mSpriteList[this.mIndex];
            if (frame.delay > 0f)
            {
                this.mDelta += RealTime.deltaTime;
                float frameDuration = 1f / this.mSpriteList[this.mIndex].delay;
                if (frameDuration < this.mDelta)
                {
                    // The excess time is carried over so timing does not drift. With a duration of
                    // 0.25 and mDelta 0.3, the next frame starts with 0.05. Only one frame
                    // advances per Update, however large mDelta is.
                    this.mDelta = ((frameDuration <= 0f) ? 0f : (this.mDelta - frameDuration));
                    if (++mIndex >= this.mSpriteList.Count)
                    {
                        mIndex = 0;
                        // Without looping, mActive turns false while mIndex is 0, so the sprite
                        // keeps showing the last frame and updates stop.
                        mActive = loop;
                    }
                    if (mActive)
                    {
                        this.mSprite.spriteName = this.mSpriteList[this.mIndex].name;
                        // With mSnap on, each new frame is resized to its native pixel size.
                        if (mSnap) this.mSprite.MakePixelPerfect();
                    }
                }
            }
        }
    }

	/// <summary>
	/// Also serves as Unity's editor Reset callback. It restarts playback and fetches the sprite if
	/// it is unassigned. mDelta is not cleared, so leftover time carries into the first frame.
	/// </summary>
	public void Reset ()
	{
		mActive = true;
		mIndex = 0;
        if(mSprite == null) mSprite = GetComponent<UISprite>();

		if (mSprite != null && mSpriteList.Count > 0)
		{
			this.mSprite.spriteName = mSpriteList[this.mIndex].name;
			if (mSnap) this.mSprite.MakePixelPerfect();
		}
	}

}
