/*
 * Sets the foreground color from colorSlices by absolute progress; zero progress makes the sprite
 * fully transparent.
 */
using UnityEngine;

public class UIProgressBarColorChanger : MonoBehaviour
{
    public UISprite foreground;

    [System.Serializable]
    public class ColorSlices
    {
        [Range(0f, 1f)]
        public float activeValue;
        public Color color;
    }

    public ColorSlices[] colorSlices;

    public void OnValueChange(float progress)
    {
        if (Mathf.Abs(progress) == 0)
        {
            foreground.color = new Color(0f,0f,0f,0f);
            return;
        }
        // Slices are walked in order. Each slice whose activeValue is at least the progress
        // overwrites the color, and the first smaller one stops the loop. With values 1, 0.5, 0.25
        // and progress 0.4, the color ends as the second slice's; progress above the first value
        // leaves the color unchanged.
        for (int i = 0; i < this.colorSlices.Length; i++)
        {
            if (Mathf.Abs(progress) <= colorSlices[i].activeValue)
            {
                foreground.color = colorSlices[i].color;
            }
            else
            {
                return;
            }

        }
    }
}
