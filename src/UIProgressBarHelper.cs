/*
 * Hides the foreground sprite when absolute progress is below 0.01 and shows it otherwise, writing
 * enabled only when it changes.
 */
using UnityEngine;

public class UIProgressBarHelper : MonoBehaviour
{
    public UISprite foreground;

    public void OnValueChange(float progress)
    {
        if (Mathf.Abs(progress) < 0.01f)
        {
            if(foreground.enabled == true)
            {
                foreground.enabled = false;
            }
            
        }
        else
        {
            if(foreground.enabled == false)
            {
                foreground.enabled = true;
            }
        }
    }
}
