/*
 * Waits time unscaled seconds, then plays the named sound once and removes only this component.
 */
using UnityEngine;

public class DestroySound : MonoBehaviour
{
    public string soundName;
    public float time;

    void Update()
    {
        time -= Time.unscaledDeltaTime;
        if (time < 0)
        {
            SoundManager.PlaySFX(soundName);
            Destroy(this);
        }
    }
}
