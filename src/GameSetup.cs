/*
 * Applies global settings once at startup: a 60 fps target, running in the background, single
 * touch, hidden keyboard input and DOTween defaults. Start then destroys this object, since Awake
 * has already done all the work.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Ez;

public class GameSetup : MonoBehaviour
{

    [SerializeField]
    private bool safeMode;

    void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        Input.multiTouchEnabled = false;
        TouchScreenKeyboard.hideInput = true;
        DOTweenSetup();

    }

    // Use this for initialization
    void Start()
    {
        Destroy(this.gameObject);
    }

    private void DOTweenSetup()
    {

        // The first argument turns on tween recycling, and safeMode comes from the Inspector.
        DOTween.Init(true, safeMode, LogBehaviour.Verbose);
        // Tweens keep running when Time.timeScale is zero.
        DOTween.defaultTimeScaleIndependent = true;
        DOTween.defaultEaseType = Ease.Linear;

    }
}
