/*
 * An asset that stores an ordered list of sprites, how long each is shown and whether playback
 * loops; it holds data only and plays nothing itself.
 */
using UnityEngine;

namespace UnityToolbag
{
    /// <summary>
    /// Represents a single frame animation.
    /// </summary>
    public class SpriteFrameAnimation : ScriptableObject
    {
        public bool loop;								// indicates if this sprite frame animation will be played in loop
        public float frameDuration = 15.0f;				// duration for each sprite (in frame unit)
        public Sprite[] frames = new Sprite[0];			// list of sprites that will be played in sequence
    }
}
