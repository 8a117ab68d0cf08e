/*
 * Passes hand-reset calls straight through to the GameUIHowToPlay instance, adding no logic of its
 * own.
 */
using UnityEngine;

public class DummyPlaneTutorialAnimation : MonoBehaviour
{
    public void ResetHandFly()
    {
        GameUI<GameUIHowToPlay>.Instance.ResetHandFly();
    }

    public void ResetHandLoop()
    {
        GameUI<GameUIHowToPlay>.Instance.ResetHandLoop();
    }
}
