/*
 * Shows a two-button prompt. Show stores a header, two button labels and two actions, then a
 * DOTween sequence drops the panel in from y=240 with a small bounce. Hide sends the panel back
 * up. Each tween runs between GameUIManager.StartAnimate and StopAnimate, and the button handlers
 * do nothing while GameUIManager.IsAnimating is set, so presses during any such animation are
 * ignored. IsShowing changes when Show or Hide is called, not when a tween ends.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class GameUIConfilm : JalnovexBehavior {
    /// <summary>
    /// Callback for the next tween. Each tween copies it into a local when its sequence is built,
    /// so a later Show or Hide that overwrites this field does not change a sequence already
    /// running.
    /// </summary>
    private Action animationCallback;
    [SerializeField] private LocalizationNode LCK_Description;
    [SerializeField] private LocalizationNode LCK_GreenText;
    [SerializeField] private LocalizationNode LCK_RedText;
    [SerializeField] private UIButton greenButton;
    [SerializeField] private UIButton redButton;
    private Action actionGreenButton;
    private Action actionRedButton;

    [Header("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private GameObject groupCollider;
    [SerializeField] private Transform tGroup;
    public bool IsShowing { get; private set; }

    private void Awake () {
        GameUI<GameUIConfilm>.Instance = this;
    }

    /// <summary>
    /// Ignored while already showing, so a second prompt cannot replace the first one's actions.
    /// The button handlers call both actions directly, so callers must pass non-null ones.
    /// </summary>
    public void Show (string header, string greenText, string redText, Action actionGButton, Action actionRButton, Action callback = null) {
        if (IsShowing) return;
        IsShowing = true;

        actionGreenButton = actionGButton;
        actionRedButton = actionRButton;

        LCK_Description.text = header;
        LCK_GreenText.text = greenText;
        LCK_RedText.text = redText;

        animationCallback = callback;
        TweenShow();
    }

    public void Hide (Action callback = null) {
        if (!IsShowing) return;
        // The flag is cleared at once, so Show can run again before the hide tween has finished.
        IsShowing = false;
        animationCallback = callback;
        TweenHide();
    }

    /// <summary>
    /// Passes the same key to all three nodes.
    /// </summary>
    public void UpdateLocalization() {
        LCK_Description.Set("LANGUAGE");
        LCK_GreenText.Set("LANGUAGE");
        LCK_RedText.Set("LANGUAGE");
    }

    public void OnGreenButtonPressed () {
        if (GameUIManager.IsAnimating) return;
        SoundManager.PlaySFX("Accept");
        actionGreenButton();
    }

    public void OnRedButtonPressed () {
        if (GameUIManager.IsAnimating) return;
        SoundManager.PlaySFX("Accept");
        actionRedButton();
    }

    #region Animation
    private void TweenShow () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // Starting at y=240 and snapping to whole units, the panel falls to 0 in 0.2s, rises to 32
        // in 0.1s and settles at 0 in 0.1s. That is 0.4s in total before the callback runs.
        tGroup.localPosition = new Vector3(0, 240, 0);

        sequence.AppendCallback(() => groupUI.SetActive(true));
        sequence.AppendCallback(() => groupCollider.SetActive(true));
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
        sequence.Append(tGroup.DOLocalMove(new Vector3(0, 32, 0), 0.1f, true));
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
        // The callback runs before groupUI and groupCollider are deactivated, so it still sees the
        // panel active.
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        sequence.AppendCallback(() => groupUI.SetActive(false));
        sequence.AppendCallback(() => groupCollider.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }
    #endregion
}
