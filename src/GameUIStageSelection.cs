/*
 * Shows the world selection panel, where a regular world list and an event world list share one
 * horizontal scroll view. SwitchMode saves the scroll bar value of the mode being left and
 * restores the saved value of the mode being entered, so each list keeps its own scroll place.
 * Event worlds arrive through SetupEvent and are built at once when the panel is up, or else held
 * until the next Refresh. Show and Hide slide the group vertically inside a GameUIManager
 * animation bracket, handling the caller's callback the same way the other screens do.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameUIStageSelection : JalnovexBehavior
{
    private Action animationCallback;

    [SerializeField] private GameObject buttonSwitchMode;
    [SerializeField] private GameObject panelWorld;
    [SerializeField] private GameObject panelEventWorld;
    [SerializeField] private UIScrollView scrollview;
    [SerializeField] private LocalizationNode LCK_SwitchMode;

    public WorldSelectorList worldList;
    public WorldSelectorEventList worldEventList;

    /// <summary>
    /// When true, the next Show runs Refresh once and clears the flag; other code can set it to
    /// request another rebuild.
    /// </summary>
    public bool toggleUpdate = true;
    /// <summary>
    /// Marks event data stored by SetupEvent that has not yet been built into worldEventList.
    /// </summary>
    public bool toggleEventSetup = false;

    public bool isShowingEvent = false;
    public List<WorldSelectorElement> worldElemList;

    private List<NewWorldProperty> worldPropertyEventList;

    /// <summary>
    /// Saved horizontal scroll bar values, one per mode, written by SwitchMode when leaving a mode
    /// and read back when entering it.
    /// </summary>
    private float menuQuestPosition = 0f;
    private float menuEventPosition = 0f;

    [Header("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private Transform tGroup;

    public bool IsShowing { get; private set; }

    private void Awake ()
    {
        GameUI<GameUIStageSelection>.Instance = this;
    }

    public void Show (Action callback = null)
    {
        if (IsShowing)
            return;
        IsShowing = true;
        animationCallback = callback;
        // Passing the current mode saves and re-applies its own scroll value after the scroll view
        // updates, and re-centres the active list.
        SwitchMode(isShowingEvent);
        if (toggleUpdate)
        {
            toggleUpdate = false;
            // toggleUpdate is cleared before Refresh, so Refresh's own toggleUpdate branch is
            // skipped on this path.
            Refresh();
        }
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

    public void UpdateLocalization ()
    {
        LCK_SwitchMode.Set("WORLD_SWITCH_MODE");
        worldList.UpdateLocalization();
        worldEventList.UpdateLocalization();
    }

    public void SwitchMode (bool mode)
    {
        // The value is stored under the mode being left, chosen from isShowingEvent before it
        // changes; e.g. going from quest to event at 0.4 stores 0.4 in menuQuestPosition, then
        // restores menuEventPosition.
        if (isShowingEvent) menuEventPosition = scrollview.horizontalScrollBar.value;
        else menuQuestPosition = scrollview.horizontalScrollBar.value;
        if (mode)
        {
            isShowingEvent = true;
            panelWorld.SetActive (false);
            panelEventWorld.SetActive (true);
            // The scroll view and its bars are updated after the panel swap so the restored value
            // applies to the content now active.
            scrollview.UpdatePosition();
            scrollview.UpdateScrollbars();
            scrollview.horizontalScrollBar.value = menuEventPosition;
            worldEventList.centerOnChild.Recenter();
        }
        else
        {
            isShowingEvent = false;
            panelWorld.SetActive (true);
            panelEventWorld.SetActive (false);
            scrollview.UpdatePosition ();
            scrollview.UpdateScrollbars ();
            scrollview.horizontalScrollBar.value = menuQuestPosition;
            worldList.centerOnChild.Recenter();
        }
    }

    public void SetupEvent (List<NewWorldProperty> wplist)
    {
        toggleEventSetup = true;
        worldPropertyEventList = wplist;
        // While hidden, the list stays unbuilt and toggleEventSetup stays set, so the next Refresh
        // builds it and reveals the switch button.
        if (IsShowing)
        {
            toggleEventSetup = false;
            worldEventList.Initialize(worldPropertyEventList);
            buttonSwitchMode.SetActive (true);
        }
    }

    public void Refresh ()
    {
        if (toggleEventSetup)
        {
            toggleEventSetup = false;
            worldEventList.Initialize(worldPropertyEventList);
            buttonSwitchMode.SetActive (true);
        }
        // Both lists refresh every time, whichever one is visible.
        worldList.Refresh ();
        worldEventList.Refresh ();
        // Show clears toggleUpdate before calling Refresh, so this restore runs only when Refresh
        // is called from elsewhere with the flag still set.
        if (toggleUpdate)
        {
            if (isShowingEvent)
            {
                scrollview.UpdatePosition();
                scrollview.UpdateScrollbars();
                scrollview.horizontalScrollBar.value = menuEventPosition;
            }
            else
            {
                scrollview.UpdatePosition();
                scrollview.UpdateScrollbars();
                scrollview.horizontalScrollBar.value = menuQuestPosition;
            }
        }
    }

	public void OnButtonSwitchModePressed ()
    {
        // Unlike the side menu, these handlers check the animation flag before playing the sound.
        if (GameUIManager.IsAnimating)
            return;
        SoundManager.PlaySFX("Accept");
		SwitchMode (!isShowingEvent);
	}
		
    public void OnButtonClosePressed ()
    {
        if (GameUIManager.IsAnimating)
            return;
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.CloseUI();
    }

    private void TweenShow ()
    {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // The group starts 256 units up and drops to y = 0 in 0.2 s; the caller's callback and
        // StopAnimate follow once it lands.
        tGroup.localPosition = new Vector3(-16, 256, 0);
        sequence.AppendCallback(() => { groupUI.SetActive(true); });
        sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 0, 0), 0.2f, true));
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
        tGroup.localPosition = new Vector3(-16, 0, 0);
        sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 256, 0), 0.2f, true));
        Action hideCallback = animationCallback;
        if (hideCallback != null)
            sequence.AppendCallback(() => { hideCallback.Invoke(); });
        // The group is deactivated only after the caller's callback has run.
        sequence.AppendCallback(() => { groupUI.SetActive(false); });
        sequence.AppendCallback(() => { GameUIManager.StopAnimate(); });
        sequence.PlayForward();
    }
}
