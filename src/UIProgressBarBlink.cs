/*
 * Starts the tween from its beginning when absolute progress falls below activeValue. When
 * progress rises back, it disables the tween and resets the foreground to white. isActive makes
 * each change happen once.
 */
using UnityEngine;

public class UIProgressBarBlink : MonoBehaviour
{
    public UISprite foreground;
    [Range(0f,1f)] public float activeValue;
    public UITweener tween;
    bool isActive = false;

    public void OnValueChange(float progress)
    {
        // The comparison is strict. With activeValue 0.2, progress 0.15 starts the blink, 0.1 does
        // not restart it, and 0.2 stops it.
        if (Mathf.Abs(progress) < this.activeValue)
        {
            if(!isActive)
            {
                isActive = true;
                tween.ResetToBeginning();
                tween.PlayForward();
            }
            return;
        }
        else
        {
            if(isActive)
            {
                isActive = false;
                tween.enabled = false;
                foreground.color = Color.white;
            }
        }
    }
}
