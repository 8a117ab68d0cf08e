/*
 * Holds the single handler of the device's back button. Screens replace it through their
 * CustomAndroidAction; Update runs it on the frame the button goes down.
 */
using System;
using UnityEngine;

public class AndroidManager : Singleton<AndroidManager>
{
    public Action actionEscapeButton;

    void Awake()
    {
        Singleton<AndroidManager>.Instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && actionEscapeButton != null)
        {
            actionEscapeButton();
        }
    }
}
