/*
 * Plays SpriteFrameAnimation assets on the object's SpriteRenderer: Setup hands over the
 * animations, Play picks one by name, Stop halts on a given frame.
 */
using UnityEngine;

namespace UnityToolbag
{
    public class SpriteFrameAnimator : MonoBehaviour
    {
        public SpriteFrameAnimation[] animations = new SpriteFrameAnimation[0];

        private SpriteRenderer spriteRenderer;
        private SpriteFrameAnimation current;
        private float time;
        private bool isPlaying;

        public bool IsPlaying { get { return isPlaying; } }

        public void Setup(SpriteFrameAnimation[] list)
        {
            animations = list ?? new SpriteFrameAnimation[0];
        }

        public void Play(string name)
        {
            current = System.Array.Find(animations, x => x != null && x.name == name);
            time = 0f;
            isPlaying = current != null;
            ShowFrame(0);
        }

        public void Stop(int frame)
        {
            isPlaying = false;
            ShowFrame(frame);
        }

        void Update()
        {
            if (!isPlaying || current.frames.Length == 0)
                return;
            // frameDuration counts frames at 60 per second.
            time += Time.deltaTime * 60f / Mathf.Max(current.frameDuration, 0.0001f);
            int frame = (int)time;
            if (frame >= current.frames.Length)
            {
                if (!current.loop)
                {
                    Stop(current.frames.Length - 1);
                    return;
                }
                time -= current.frames.Length * (int)(time / current.frames.Length);
                frame = (int)time;
            }
            ShowFrame(frame);
        }

        private void ShowFrame(int frame)
        {
            if (current == null || frame < 0 || frame >= current.frames.Length)
                return;
            if (spriteRenderer == null)
                spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
                spriteRenderer.sprite = current.frames[frame];
        }
    }
}
