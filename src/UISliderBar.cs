/*
 * Pins an NGUI slider to one end and tints its thumb: red at the left end (0) and green at the
 * right end (1).
 */
using UnityEngine;

public class UISliderBar : MonoBehaviour
{
    public UISlider slider;
    public UISprite thumbSprite;

    public Color32 red = new Color32(192, 64, 96, 255);
    public Color32 green = new Color32(64, 192, 128, 255);

    public void ShowLeftSlideBar()
    {
        slider.value = 0;
        thumbSprite.color = red;
    }

    public void ShowRightSlideBar()
    {
        slider.value = 1;
        thumbSprite.color = green;
    }

    public void ForceToSnap()
    {
        // Snaps to the nearer end; exactly 0.5 goes right and turns green.
        if (slider.value < 0.5f)
        {
            slider.value = 0;
            thumbSprite.color = red;
        }
        else
        {
            slider.value = 1;
            thumbSprite.color = green;
        }
    }
}
