/*
 * Displays the player's coin and gem totals in a normal layout, plus a separate in-game coin
 * counter. Each group slides down from y=24 into place when shown and back up when hidden.
 * ShowNormal fills its labels from PlayerDataManager's player data. Refresh and RefreshIngame
 * later rewrite a label only when its text differs from the new value, then bump that label's
 * group from y=8 back to 0. Show and hide tweens call GameUIManager.StartAnimate and StopAnimate,
 * but the short bump tweens do not, so a value change never blocks input. The two layouts have
 * independent showing flags.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class GameUICurrency : JalnovexBehavior {
    private Action animationCallback;
    [SerializeField] private UILabel labelCoins;
    [SerializeField] private UILabel labelGems;
    [SerializeField] private UILabel labelIngameCoins;
    public Transform tCoinSprite;

    [Header("UI")]
    [SerializeField] private GameObject groupNormal;
    [SerializeField] private GameObject groupIngame;
    [SerializeField] private Transform tGroupNormal;
    [SerializeField] private Transform tGroupIngame;
    [SerializeField] private Transform tGroupCoins;
    [SerializeField] private Transform tGroupGems;
    public bool IsShowingNormal { get; private set; }
    public bool IsShowingIngame { get; private set; }

    private void Awake () {
        GameUI<GameUICurrency>.Instance = this;
    }

    public void ShowNormal () {
        if (IsShowingNormal) return;
        IsShowingNormal = true;

        // Labels are filled before the tween starts, so the totals are already correct on the
        // first frame the group appears.
        labelCoins.text = Singleton<PlayerDataManager>.Instance.playerData.Coins.ToString();
        labelGems.text = Singleton<PlayerDataManager>.Instance.playerData.Gems.ToString();

        TweenShowNormal();
    }

    public void HideNormal (Action callback = null) {
        if (!IsShowingNormal) return;
        IsShowingNormal = false;

        animationCallback = callback;
        TweenHideNormal();
    }

    public void ShowIngame () {
        if (IsShowingIngame) return;
        IsShowingIngame = true;
        TweenShowIngame();
    }

    /// <summary>
    /// Both hide methods share animationCallback; each tween copies it when it is built, so hiding
    /// both layouts at once runs each callback once.
    /// </summary>
    public void HideIngame (Action callback = null) {
        if (!IsShowingIngame) return;
        IsShowingIngame = false;

        animationCallback = callback;
        TweenHideIngame();
    }

    /// <summary>
    /// Does nothing while the normal layout is hidden, and ShowNormal rewrites both labels when it
    /// next runs. For example, with labelCoins reading "120" and Coins now 150, the strings differ,
    /// so the label becomes "150" and only the coin group bounces. The gem label is left alone if
    /// its value is unchanged.
    /// </summary>
    public void Refresh () {
        if (!IsShowingNormal) return;
        if (!labelCoins.text.Equals(Singleton<PlayerDataManager>.Instance.playerData.Coins.ToString())) {
            labelCoins.text = Singleton<PlayerDataManager>.Instance.playerData.Coins.ToString();
            TweenToggleCoins();
        }
        if (!labelGems.text.Equals(Singleton<PlayerDataManager>.Instance.playerData.Gems.ToString())) {
            labelGems.text = Singleton<PlayerDataManager>.Instance.playerData.Gems.ToString();
            TweenToggleGems();
        }
    }

    /// <summary>
    /// Unlike Refresh, this has no showing check, so the label is updated even while the in-game
    /// group is hidden. Calling it again with the same amount does nothing, because the text
    /// already matches.
    /// </summary>
    public void RefreshIngame (int ammount) {
        if (!labelIngameCoins.text.Equals(ammount.ToString())) {
            labelIngameCoins.text = ammount.ToString();
            TweenToggleIngameCoins();
        }
    }

    #region Animation
    private void TweenShowNormal () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // The group starts 24 units up and slides to 0 over 0.2s. ShowNormal takes no callback, so
        // this sequence appends none.
        tGroupNormal.localPosition = new Vector3(0, 24, 0);

        sequence.AppendCallback(() => groupNormal.SetActive(true));
        sequence.Append(tGroupNormal.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }

    private void TweenHideNormal () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tGroupNormal.localPosition = new Vector3(0, 0, 0);

        sequence.Append(tGroupNormal.DOLocalMove(new Vector3(0, 24, 0), 0.2f, true));

        Action hideCallback = animationCallback;
        // The callback runs after the 0.2s slide up to y=24 but before groupNormal is deactivated.
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        sequence.AppendCallback(() => groupNormal.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }

    private void TweenShowIngame () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tGroupIngame.localPosition = new Vector3(0, 24, 0);

        sequence.AppendCallback(() => groupIngame.SetActive(true));
        sequence.Append(tGroupIngame.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }

    private void TweenHideIngame () {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        tGroupIngame.localPosition = new Vector3(0, 0, 0);

        sequence.Append(tGroupIngame.DOLocalMove(new Vector3(0, 24, 0), 0.2f, true));

        Action hideCallback = animationCallback;
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        // The callback runs before groupIngame is switched off, so it can still read the counter
        // while it is active.
        sequence.AppendCallback(() => groupIngame.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }

    /// <summary>
    /// Moves the whole in-game group, not just its label. The group jumps to y=8 and returns to 0
    /// in 0.1s, without StartAnimate, so other UI stays usable during the bump.
    /// </summary>
    private void TweenToggleIngameCoins () {
        Sequence sequence = DOTween.Sequence();
        tGroupIngame.localPosition = new Vector3(0, 8, 0);

        sequence.Append(tGroupIngame.DOLocalMove(new Vector3(0, 0, 0), 0.1f, true));

        sequence.PlayForward();
    }

    private void TweenToggleCoins () {
        Sequence sequence = DOTween.Sequence();
        // Each call resets the group to y=8 first, so repeated refreshes restart the bump from the
        // same height.
        tGroupCoins.localPosition = new Vector3(0, 8, 0);

        sequence.Append(tGroupCoins.DOLocalMove(new Vector3(0, 0, 0), 0.1f, true));

        sequence.PlayForward();
    }

    private void TweenToggleGems () {
        Sequence sequence = DOTween.Sequence();
        tGroupGems.localPosition = new Vector3(0, 8, 0);

        sequence.Append(tGroupGems.DOLocalMove(new Vector3(0, 0, 0), 0.1f, true));

        sequence.PlayForward();
    }
    #endregion
}
