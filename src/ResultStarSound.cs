/*
 * Exposes one public method that plays the StarStomp sound effect.
 */
using UnityEngine;

public class ResultStarSound : MonoBehaviour
{
    public void PlaySoundStarStomp()
    {
        SoundManager.PlaySFX("StarStomp");
    }
}
