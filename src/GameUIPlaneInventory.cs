/*
 * Drives the plane inventory screen. Show reloads the list's data with planeList.RefreshData, then
 * slides the panel in from the left; Hide slides it back out and deactivates it. Both toggle
 * IsShowing and ignore repeated calls. The three buttons ignore taps while
 * GameUIManager.IsAnimating is true, and otherwise hand the navigation to GameControl.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameUIPlaneInventory : JalnovexBehavior
{
    private Action animationCallback;
    #region Properties

    [SerializeField] private LocalizationNode LCK_Header;
    [SerializeField] private LocalizationNode LCK_Team;
    [SerializeField] private LocalizationNode LCK_Recruit;

    [HeaderAttribute("UI")]
    [SerializeField] private GameObject groupInventory;
    [SerializeField] private Transform tGroupInventory;

    public PlaneInventoryList planeList;

    #endregion
    #region UIManager

    public bool IsShowing { get; private set; }

    private void Awake()
    {
        // Registers this component as GameUI<GameUIPlaneInventory>.Instance for other code to
        // reach.
        GameUI<GameUIPlaneInventory>.Instance = this;
    }

    public void Show(Action callback = null)
    {
        if (IsShowing) { return; }
        IsShowing = true;
        animationCallback = callback;

        // The data is refreshed before the tween starts; the grid itself is rebuilt inside the
        // tween once the panel is active.
        planeList.RefreshData();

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
        LCK_Header.Set("PLANE_INVENTORY_HEADER");
        LCK_Team.Set("PLANE_INVENTORY_BUTTON_TEAM");
        LCK_Recruit.Set("PLANE_RECRUIT");
        // The list's own captions are relocalized together with this screen's.
        planeList.UpdateLocalization();
    }

    #endregion
    #region UI Events

    public void OnButtonClosePressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.PlaneInventoryClose();
    }

    public void OnButtonTeamPressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowFlightTeamFromInventory();
    }    

    public void OnButtonRecruitPressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowRecruitPanelFromInventory();
    }
    
    #endregion
    #region Tweens

    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence mySequence = DOTween.Sequence();
        //move UI off screen.
        tGroupInventory.localPosition = new Vector3(-480f, -6f, 0f);

        mySequence.AppendCallback(() => { groupInventory.SetActive(true); });
        // RefreshGrid runs right after SetActive(true), so the grid is laid out while its parent
        // is active and before the slide begins.
        mySequence.AppendCallback( () => { planeList.RefreshGrid(); } );
        // The panel slides from x -480 to x -16 in 0.2 s, and TweenHide starts from that same -16.
        mySequence.Append(tGroupInventory.DOLocalMove(new Vector3(-16f, -6f, 0f), 0.2f, true));

        // Copied to a local so that a later Show or Hide replacing animationCallback does not
        // affect this sequence.
        Action showCallback = animationCallback;
        if (showCallback != null) mySequence.AppendCallback(() => { showCallback(); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );

        mySequence.PlayForward();
    }

    private void TweenHide()
    {
        GameUIManager.StartAnimate();
        Sequence mySequence = DOTween.Sequence();
        tGroupInventory.localPosition = new Vector3(-16f, -6f, 0f);

        mySequence.Append(tGroupInventory.DOLocalMove(new Vector3(-480f, -6f, 0f), 0.2f, true));
        Action hideCallback = animationCallback;
        // The callback runs before the panel is deactivated, and then StopAnimate releases the
        // buttons.
        if (hideCallback != null) mySequence.AppendCallback(() => { hideCallback(); });
        mySequence.AppendCallback(() => { groupInventory.SetActive(false); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );
        mySequence.PlayForward();
    }
    
    #endregion
}//CLASS
