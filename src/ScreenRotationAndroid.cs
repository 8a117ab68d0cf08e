/*
 * Keeps the screen in landscape, and each frame follows the device between left and right
 * landscape.
 */
using UnityEngine;

public class ScreenRotationAndroid : MonoBehaviour {

    public ScreenOrientation prevScreen = ScreenOrientation.LandscapeLeft;

	void Update () {
        // Any non-landscape orientation, such as portrait, is reverted to the landscape value
        // recorded in the previous frame.
        if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = prevScreen;
        }

        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }

        // Recorded for the next frame's revert.
        prevScreen = Screen.orientation;
	}
}
