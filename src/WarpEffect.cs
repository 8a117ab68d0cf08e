/*
 * Runs a two-bar screen wipe with DOTween: Show grows a top and a bottom bar out of the centre,
 * and Hide pushes them further out while flattening them, then deactivates them. IsShowing flips
 * as soon as either is called, so a repeated Show or Hide is ignored. The optional callback runs
 * once the 0.2 s tween ends.
 */
using DG.Tweening;
using UnityEngine;

public class WarpEffect : JalnovexBehavior
{
    #region GameObject

    [Header("UI")]
    [SerializeField] private GameObject objTop;
    [SerializeField] private GameObject objBottom;
    [SerializeField] private Transform tTop;
    [SerializeField] private Transform tBottom;

    #endregion

    #region Animation

    public bool IsShowing { get; private set; }

    #endregion

    #region Action

    private System.Action animationCallback;

    #endregion

    #region Animation

    public void Show(System.Action callback = null)
    {
        if (IsShowing)
        {
            return;
        }

        IsShowing = true;
        animationCallback = callback;
        TweenShow();
    }

    public void Hide(System.Action callback = null)
    {
        if (!IsShowing)
        {
            return;
        }

        IsShowing = false;
        animationCallback = callback;
        TweenHide();
    }

    #endregion

    #region Tween

    void TweenShow()
    {
        var seq = DOTween.Sequence();

        // Every show starts from the same collapsed pose, with both bars at the origin and zero
        // height.
        tTop.localPosition = new Vector3(0f, 0f, 0f);
        tBottom.localPosition = new Vector3(0f, 0f, 0f);
        tTop.localScale = new Vector3(24f, 0f, 1f);
        tBottom.localScale = new Vector3(24f, 0f, 1f);

        // Appended to an empty sequence, these callbacks sit at time 0, so the bars are activated
        // before they start growing.
        seq.AppendCallback(() =>
        {
            objTop.SetActive(true);
        });

        seq.AppendCallback(() =>
        {
            objBottom.SetActive(true);
        });

        // Inserting at 0 runs all four tweens together over 0.2 s: the bars move to y 2 and -2
        // while their y scale grows from 0 to 4.
        seq.Insert(0f, tTop.DOLocalMove(new Vector3(0f, 2f, 0f), 0.2f));
        seq.Insert(0f, tBottom.DOLocalMove(new Vector3(0f, -2f, 0f), 0.2f));
        seq.Insert(0f, tTop.DOScale(new Vector3(24f, 4f, 1f), 0.2f));
        seq.Insert(0f, tBottom.DOScale(new Vector3(24f, 4f, 1f), 0.2f));

        System.Action showCallback = animationCallback;
        if (showCallback != null)
        {
            // Appended after the inserts, so it fires at 0.2 s, when the bars are fully open.
            seq.AppendCallback(() =>
            {
                showCallback();
            });
        }

        seq.PlayForward();
    }

    void TweenHide()
    {
        var seq = DOTween.Sequence();

        tTop.localPosition = new Vector3(0f, 2f, 0f);
        tBottom.localPosition = new Vector3(0f, -2f, 0f);
        tTop.localScale = new Vector3(24f, 4f, 1f);
        tBottom.localScale = new Vector3(24f, 4f, 1f);

        seq.Insert(0f, tTop.DOLocalMove(new Vector3(0f, 4f, 0f), 0.2f));
        seq.Insert(0f, tBottom.DOLocalMove(new Vector3(0f, -4f, 0f), 0.2f));
        seq.Insert(0f, tTop.DOScale(new Vector3(24f, 0f, 1f), 0.2f));
        seq.Insert(0f, tBottom.DOScale(new Vector3(24f, 0f, 1f), 0.2f));

        // Appended after the 0.2 s tweens, so the bars are deactivated only once they have
        // flattened to zero height.
        seq.AppendCallback(() =>
        {
            objTop.SetActive(false);
        });

        seq.AppendCallback(() =>
        {
            objBottom.SetActive(false);
        });

        System.Action hideCallback = animationCallback;
        if (hideCallback != null)
        {
            seq.AppendCallback(() =>
            {
                hideCallback();
            });
        }

        seq.PlayForward();
    }

    #endregion
}
