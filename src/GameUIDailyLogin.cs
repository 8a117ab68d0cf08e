/*
 * Shows a daily-login reward panel with the coin amount and four localized texts. It drops the
 * panel in from y=240 with a 16-unit bounce and lifts it back out on hide. Show and Hide are
 * guarded by IsShowing and pass an optional callback into the tweens, which run between
 * GameUIManager.StartAnimate and StopAnimate. The Done button does not hide the panel itself; it
 * calls GameControl.DailyLoginHide, and it is ignored while any UI animation runs.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class GameUIDailyLogin : JalnovexBehavior {
    private Action animationCallback;
    [SerializeField] private UILabel coin;
    [SerializeField] private LocalizationNode LCK_Header;
    [SerializeField] private LocalizationNode LCK_Congrat;
    [SerializeField] private LocalizationNode LCK_Description;
    [SerializeField] private LocalizationNode LCK_Button;

    [SerializeField]
    [Header("UI")]
    private GameObject groupUI;
    [SerializeField] private Transform tGroup;
    public bool IsShowing { get; private set; }

    private void Awake () {
        GameUI<GameUIDailyLogin>.Instance = this;
    }

    /// <summary>
    /// coinAmount is only displayed; granting the reward is not done here.
    /// </summary>
    public void Show (int coinAmount, Action callback = null) {
        if (IsShowing) return;
        IsShowing = true;

        coin.text = coinAmount.ToString();

        animationCallback = callback;
        TweenShow();
    }

    public void Hide (Action callback = null) {
        if (!IsShowing) return;
        IsShowing = false;
        // IsShowing is cleared before the tween, so a new Show is accepted while the panel is
        // still sliding out.
        animationCallback = callback;
        TweenHide();
    }

    public void UpdateLocalization () {
        LCK_Header.Set("DAILYLOGIN_HEADER");
        LCK_Congrat.Set("DAILYLOGIN_CONGRATULATION");
        LCK_Description.Set("DAILYLOGIN_DESCRIPTION");
        LCK_Button.Set("DONE");
    }

    /// <summary>
    /// Ignored during any animation, so it cannot fire while the panel is still dropping in.
    /// </summary>
    public void OnButtonDonePressed () {
        if (GameUIManager.IsAnimating) return;
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.DailyLoginHide();
    }

    #region Animation
    private void TweenShow () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tGroup.localPosition = new Vector3(0, 240, 0);

        sequence.AppendCallback(() => groupUI.SetActive(true));
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
        // The bounce here is 16 units, half the 32 used on hide, and the whole show takes 0.4s.
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 16, 0), 0.1f, true));
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 0, 0), 0.1f, true));

        Action showCallback = animationCallback;
        if (showCallback != null) sequence.AppendCallback(() => showCallback());
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }

    private void TweenHide () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tGroup.localPosition = new Vector3(0, 0, 0);

        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 32, 0), 0.2f, true));
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 240, 0), 0.2f, true));

        Action hideCallback = animationCallback;
        // There is no collider group to switch off here; only groupUI is deactivated, after the
        // callback.
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        sequence.AppendCallback(() => groupUI.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }
    #endregion
}
