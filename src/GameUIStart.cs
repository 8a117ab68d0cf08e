/*
 * Runs the title screen: a logo and a start label that fly in from opposite sides, and a start
 * control that begins play. Show and Hide toggle IsShowing, keep the caller's callback, and play a
 * DOTween sequence between GameUIManager.StartAnimate and StopAnimate, which the start button
 * checks before acting.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameUIStart : JalnovexBehavior
{
    private Action animationCallback;

    [SerializeField] private LocalizationNode LCK_TapToStart;

    [Header("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private GameObject objStartGame;
    [SerializeField] private Transform tLogo;
    [SerializeField] private Transform tStartLabel;

    public bool IsShowing { get; private set; }

    private void Awake ()
    {
        GameUI<GameUIStart>.Instance = this;
    }

    public void Show (Action callback = null)
    {
        if (IsShowing)
            return;
        IsShowing = true;
        animationCallback = callback;
        TweenShow();
    }

    public void Hide (Action callback = null)
    {
        if (!IsShowing)
            return;
        IsShowing = false;
        animationCallback = callback;
        TweenHide();
    }

    public void UpdateLocalization()
    {
        LCK_TapToStart.Set("START_HEADER");
    }

    public void OnButtonStartGamePressed ()
    {
        if (GameUIManager.IsAnimating)
            return;
        SoundManager.PlaySFX("Accept");
        // Analytics logs the plane currently selected in GameManager before GameControl starts the
        // game.
        Singleton<GameAnalyticsManager>.Instance.HomeTapPlaySurvival(Singleton<GameManager>.Instance.planeProperty);
        Singleton<GameControl>.Instance.StartGame();
    }

    private void TweenShow ()
    {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // The logo starts off-screen left at x = -480 and the label off-screen right at x = 480.
        tLogo.localPosition = new Vector3(-480, 0, 0);
        tStartLabel.localPosition = new Vector3(480, -96, 0);
        sequence.AppendCallback(() =>
        {
            groupUI.SetActive(true);
        });
        // Join runs each label tween alongside the logo tween before it. Both land in 0.2 s,
        // overshoot 16 units over 0.1 s and settle back over 0.1 s: logo -480, -16, -32, -16 and
        // label 480, 0, 16, 0, 0.4 s in all.
        sequence.Append(tLogo.DOLocalMove(new Vector3(-16, 0, 0), 0.2f, true));
        sequence.Join(tStartLabel.DOLocalMove(new Vector3(0, -96, 0), 0.2f, true));
        sequence.Append(tLogo.DOLocalMove(new Vector3(-32, 0, 0), 0.1f, true));
        sequence.Join(tStartLabel.DOLocalMove(new Vector3(16, -96, 0), 0.1f, true));
        sequence.Append(tLogo.DOLocalMove(new Vector3(-16, 0, 0), 0.1f, true));
        sequence.Join(tStartLabel.DOLocalMove(new Vector3(0, -96, 0), 0.1f, true));
        sequence.AppendCallback(() =>
        {
            // The start control is activated only after the 0.4 s slide-in has ended.
            objStartGame.SetActive(true);
        });
        Action showCallback = animationCallback;
        if (showCallback != null)
            sequence.AppendCallback(() => { showCallback.Invoke(); });
        sequence.AppendCallback(() => { GameUIManager.StopAnimate(); });
        sequence.PlayForward();
    }

    private void TweenHide ()
    {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tLogo.localPosition = new Vector3(-16, 0, 0);
        tStartLabel.localPosition = new Vector3(0, -96, 0);
        // The start control is hidden first, at time 0, before anything moves.
        sequence.AppendCallback(() =>
        {
            objStartGame.SetActive(false);
        });
        // A 0.2 s wind-up moves the logo right to x = 16 and the label left to x = -32, then both
        // fly out over 0.2 s to the side opposite the one they entered from.
        sequence.Append(tLogo.DOLocalMove(new Vector3(16, 0, 0), 0.2f, true));
        sequence.Join(tStartLabel.DOLocalMove(new Vector3(-32, -96, 0), 0.2f, true));
        sequence.Append(tLogo.DOLocalMove(new Vector3(480, 0, 0), 0.2f, true));
        sequence.Join(tStartLabel.DOLocalMove(new Vector3(-480, -96, 0), 0.2f, true));
        Action hideCallback = animationCallback;
        if (hideCallback != null)
            sequence.AppendCallback(() => { hideCallback.Invoke(); });
        sequence.AppendCallback(() => { groupUI.SetActive(false); });
        sequence.AppendCallback(() => { GameUIManager.StopAnimate(); });
        sequence.PlayForward();
    }
}
