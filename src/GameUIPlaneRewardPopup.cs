/*
 * Pops up a plane with its name and sprite; the popup drops in from above with a short bounce and
 * leaves upward. Show picks the Take Plane or Try Again button from isNewPlane, while ShowContinue
 * shows only Continue. The action that Continue runs is registered separately through
 * SetActionButton and is kept across shows. Show, ShowContinue and Hide toggle IsShowing and
 * ignore repeated calls, and the Continue handler ignores taps while GameUIManager.IsAnimating is
 * true.
 */
using UnityEngine;
using System;

using DG.Tweening;

public class GameUIPlaneRewardPopup : MonoBehaviour
{
    #region Data

    private Action animationCallback;
    /// <summary>
    /// Set only by SetActionButton and run by OnButtonContinuePressed; passing null, the default,
    /// makes Continue do nothing beyond the sound.
    /// </summary>
    private Action actionButtonContinue;

    [SerializeField] UILabel planeName;
    [SerializeField] UISprite planeSprite;

    [SerializeField] private GameObject buttonTakePlane;
    [SerializeField] private GameObject buttonTryAgain;
    [SerializeField] private GameObject buttonContinue;

    [SerializeField] private LocalizationNode LCK_PlaneName;
    [SerializeField] private LocalizationNode LCK_TakePlane;
    [SerializeField] private LocalizationNode LCK_TryAgain;
    [SerializeField] private LocalizationNode LCK_Continue;

    [HeaderAttribute("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private Transform tGroup;

    #endregion
    #region UIManager

    public bool IsShowing { get; private set; }

    private void Awake()
    {
        // Registers this component as GameUI<GameUIPlaneRewardPopup>.Instance.
        GameUI<GameUIPlaneRewardPopup>.Instance = this;
    }
    
    public void SetActionButton(Action buttonContinue = null)
    {
        actionButtonContinue = buttonContinue;
    }

    // Show the popup with Take Plane button or Try Again button
    public void Show(NewPlaneProperty plane, bool isNewPlane = true, Action callback = null)
    {
        if (IsShowing) { return; }
        IsShowing = true;
        animationCallback = callback;

        // When isNewPlane is true Take Plane shows, and when it is false Try Again shows; Continue
        // is hidden either way.
        if (isNewPlane) {
            buttonTakePlane.SetActive(true);
            buttonTryAgain.SetActive(false);
        } else {
            buttonTakePlane.SetActive(false);
            buttonTryAgain.SetActive(true);
        }

        buttonContinue.SetActive(false);

        //popup info
        planeName.text = plane.PlaneNameKey;
        planeSprite.spriteName = plane.PlaneName;

        TweenShow();
    }

    // Show the popup with the Continue Button
    public void ShowContinue(NewPlaneProperty plane, Action callback = null)
    {
        if (IsShowing) { return; }
        IsShowing = true;
        animationCallback = callback;

        // Only Continue is left visible; the name and sprite are filled the same way as in Show.
        buttonTakePlane.SetActive(false);
        buttonTryAgain.SetActive(false);
        buttonContinue.SetActive(true);

        planeName.text = plane.PlaneNameKey;
        planeSprite.spriteName = plane.PlaneName;

        TweenShow();
    }

    public void Hide(Action callback = null)
    {
        if (!IsShowing) { return; }
        IsShowing = false;
        animationCallback = callback;

        TweenHide();
    }

    public void UpdateLocalization()
    {
        // All three buttons use the same SYSTEM_OKAY key.
        LCK_TakePlane.Set("SYSTEM_OKAY");
        LCK_TryAgain.Set("SYSTEM_OKAY");
        LCK_Continue.Set("SYSTEM_OKAY");
    }

    #endregion

    #region UI Events

    public void OnButtonContinuePressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");

        if (actionButtonContinue != null) 
            actionButtonContinue();
    }

    #endregion
    #region Tweens

    //A mix of the Die Up and Idle tween
    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence mySequence = DOTween.Sequence();

        // The popup starts above at y 240, drops to 0, bounces up to 16 and back, taking 0.4 s in
        // all.
        tGroup.localPosition = new Vector3(0f, 240f, 0f);

        mySequence.AppendCallback(() => { groupUI.SetActive(true); });
        mySequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f, true));
        mySequence.Append(tGroup.DOLocalMove(new Vector3(0f, 16f, 0f), 0.1f, true));
        mySequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f, true));

        // Copied to a local so that a later Show or Hide replacing animationCallback does not
        // affect this sequence.
        Action showCallback = animationCallback;
        if (showCallback != null) mySequence.AppendCallback(() => { showCallback(); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );

        mySequence.PlayForward();
    }

    //uses Launch off + Die Up
    private void TweenHide()
    {
     GameUIManager.StartAnimate();   

        Sequence mySequence = DOTween.Sequence();

        tGroup.localPosition = new Vector3(0f, 0f, 0f);

        // The popup rises to y 32, then on to y 240, where TweenShow starts; the callback runs
        // before the popup is deactivated.
        mySequence.Append(tGroup.DOLocalMove(new Vector3(0f, 32f, 0f), 0.2f, true));
        mySequence.Append(tGroup.DOLocalMove(new Vector3(0f, 240f, 0f), 0.2f, true));

        Action hideCallback = animationCallback;
        if (hideCallback != null) mySequence.AppendCallback(() => { hideCallback(); });
        mySequence.AppendCallback(() => { groupUI.SetActive(false); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );

        mySequence.PlayForward();
    }

    #endregion
}//CLASS
