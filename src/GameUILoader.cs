/*
 * Shows and hides a loading panel that drops in with a short bounce and slides back up. Show and
 * Hide are guarded by IsShowing, and each tween is wrapped in GameUIManager.StartAnimate and
 * StopAnimate.
 */
using UnityEngine;
using DG.Tweening;

public class GameUILoader : JalnovexBehavior 
{
    private System.Action animationCallback;

    [SerializeField]
    private LocalizationNode LCK_Loading;

    [Header("UI")]
    [SerializeField]
    private GameObject groupUI;
    [SerializeField]
    private GameObject groupCollider;
    [SerializeField]
    private Transform tGroup;

    public bool IsShowing { get; private set; }

    private void Awake()
    {
        GameUI<GameUILoader>.Instance = this;
    }

    public void Show(System.Action callback = null)
    {
        if (IsShowing) return;

        IsShowing = true;

        // Stored here and copied into a local by the tween, so it fires once after the animation.
        animationCallback = callback;
        TweenShow();
    }

    public void Hide(System.Action callback = null)
    {
        if (!IsShowing) return;

        IsShowing = false;

        animationCallback = callback;
        TweenHide();
    }

    public void UpdateLocalization()
    {
        LCK_Loading.Set("LOADING");
    }

    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence s = DOTween.Sequence();
        // Starts 240 units above its resting place before the sequence reveals it.
        tGroup.localPosition = new Vector3(0f, 240f, 0f);
        s.AppendCallback(() => groupUI.SetActive(true));
        s.AppendCallback(() => groupCollider.SetActive(true));
        // Bounce: down to 0 in 0.2 s, up to 16 in 0.1 s, back to 0 in 0.1 s, so the callback fires
        // after 0.4 s.
        s.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f, true));
        s.Append(tGroup.DOLocalMove(new Vector3(0f, 16f, 0f), 0.1f, true));
        s.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f, true));
        System.Action showCallback = animationCallback;
        if (showCallback != null) s.AppendCallback(() => showCallback());
        s.AppendCallback(() => GameUIManager.StopAnimate());
        s.PlayForward();
    }

    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence s = DOTween.Sequence();
        tGroup.localPosition = new Vector3(0f, 0f, 0f);
        // The exit is a single 0.2 s slide back up to 240; the callback runs before the UI and
        // collider groups are switched off.
        s.Append(tGroup.DOLocalMove(new Vector3(0f, 240f, 0f), 0.2f, true));
        System.Action hideCallback = animationCallback;
        if (hideCallback != null) s.AppendCallback(() => hideCallback());
        s.AppendCallback(() => groupUI.SetActive(false));
        s.AppendCallback(() => groupCollider.SetActive(false));
        s.AppendCallback(() => GameUIManager.StopAnimate());
        s.PlayForward();
    }
}
