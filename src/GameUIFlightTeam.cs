/*
 * Runs the flight team panel: it fills the team slots from the saved plane IDs, shows their summed
 * pixel power, and writes edited slots back to the player data. Show calls Refresh before sliding
 * the panel in, and Hide slides it out, both bracketed by GameUIManager.StartAnimate and
 * StopAnimate. Slot i of flightTeamElements is tied to index i of the player's PlaneTeam list, in
 * both directions.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class GameUIFlightTeam : JalnovexBehavior {

	public bool IsShowing { get; private set; }
	/// <summary>
	/// Set by the caller; the close button invokes it only when it is not null.
	/// </summary>
	public System.Action closeAction;

	private System.Action animationCallback;

	#region Properties

	[SerializeField]
	LocalizationNode LCK_Header;
	[SerializeField]
	LocalizationNode LCK_TeamPixelPower;
	[SerializeField]
	LocalizationNode LCK_ButtonBack;
	[SerializeField]
	private LocalizationNode LCK_1st;
	[SerializeField]
	private LocalizationNode LCK_2nd;
	[SerializeField]
	private LocalizationNode LCK_3rd;
	[SerializeField]
	private LocalizationNode LCK_4th;
	[SerializeField]
	private List<FlightTeamElement> flightTeamElements;

	[Header("UI")]
	[SerializeField]
	private GameObject groupCenter;
	[SerializeField]
	private GameObject groupTopRight;
	[SerializeField]
	private Transform tHeader;
	[SerializeField]
	private Transform tGroupTeamLeft;
	[SerializeField]
	private Transform tGroupTeamRight;
	[SerializeField]
	private Transform tButtonClose;
	[SerializeField]
	private Transform tButtonBack;

	#endregion

	#region Unity Events

	void Awake() {
		GameUI<GameUIFlightTeam>.Instance = this;
	}

	#endregion

	#region Public Methods

	public void Show(System.Action callback = null) {
		if (IsShowing) return;
		IsShowing = true;
		animationCallback = callback;
		Refresh();
		TweenShow();
	}
	
	public void Hide(System.Action callback = null) {
		if (!IsShowing) return;
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
	}

	/// <summary>
	/// PlaneTeam must have at least as many entries as flightTeamElements, since slot i reads
	/// PlaneTeam[i].
	/// </summary>
	public void Refresh() {
		// TEAM PIXEL POWER
		double teamPixelPower = 0;

		for (int i = 0; i < flightTeamElements.Count; i++) {
			string currentID = PlayerDataManager.Instance.playerData.PlaneTeam[i];
			// An ID with no matching plane, including a null entry, leaves the slot's plane null,
			// and that slot adds nothing to the total.
			flightTeamElements[i].PlaneElement = PlayerDataManager.Instance.playerData.PlaneList.Find(x => x.ID == currentID);
			flightTeamElements[i].Refresh();
			// Refresh PixelPower
			if (flightTeamElements[i].PlaneElement != null)
				teamPixelPower += flightTeamElements[i].PlaneElement.PixelPower;
		}

		// N1 formats the total with one decimal and group separators, for example 1234.56 becomes
		// 1,234.6 in an English culture, and it is inserted into the cached localized text.
		LCK_TeamPixelPower.text = LCK_TeamPixelPower.ProcessLocalizedString(LCK_TeamPixelPower.cacheText, teamPixelPower.ToString("N1"));
	}

	/// <summary>
	/// Slots whose plane is null leave their PlaneTeam entry unchanged, so ClearPlaneSlots alone
	/// does not empty the saved team.
	/// </summary>
	public void UpdateFlightTeam() {
		for (int i = 0; i < flightTeamElements.Count; i++) {
			if (flightTeamElements[i].PlaneElement != null) {
				// Find the same ID in flight team
				int existingPlaneIndex = PlayerDataManager.Instance.playerData.PlaneTeam.FindIndex(x => x == flightTeamElements[i].PlaneElement.ID);
				// If found, make the slot empty
				if (existingPlaneIndex != -1)
					PlayerDataManager.Instance.playerData.PlaneTeam[existingPlaneIndex] = null;

				PlayerDataManager.Instance.playerData.PlaneTeam[i] = flightTeamElements[i].PlaneElement.ID;
			}
		}	
		// Saves locally, then pushes to online storage, after every slot has been written.
		PlayerDataManager.Instance.Save();
		GameData.Instance.SaveToOnline();
	}

	/// <summary>
	/// Only clears the in-memory slot planes; nothing is saved and the slot visuals are not
	/// refreshed here.
	/// </summary>
	public void ClearPlaneSlots() { 
		for (int i = 0; i < flightTeamElements.Count; i++) { 
			flightTeamElements[i].PlaneElement = null;
		}
	}

	public void UpdateLocalization() {
		LCK_Header.Set("TEAM_HEADER");
		LCK_TeamPixelPower.Set("TEAM_PIXEL_POWER");
		LCK_ButtonBack.Set("SYSTEM_BACK");
		LCK_1st.Set("1ST_PLACE");
		LCK_2nd.Set("2ND_PLACE");
		LCK_3rd.Set("3RD_PLACE");
		LCK_4th.Set("4TH_PLACE");
	}

	#endregion

	#region Public Events

	public void OnButtonClosePressed() {
		if (GameUIManager.IsAnimating) return;
		SoundManager.PlaySFX("Accept");
		if (closeAction != null) closeAction();
	}

	#endregion

	#region Tween Methods

	/// <summary>
	/// Groups are activated at time 0 by the leading callbacks; the header move is the longest at
	/// 0.35s, so the caller's callback and StopAnimate run then.
	/// </summary>
	private void TweenShow() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		tHeader.localPosition = new Vector3(0, 150, 0);
		tGroupTeamLeft.localPosition = new Vector3(-480, 0, 0);
		tGroupTeamRight.localPosition = new Vector3(480, 0, 0);
		tButtonClose.localPosition = new Vector3(25, -25, 0);
		tButtonBack.localPosition = new Vector3(0, -150, 0);

		s.AppendCallback(() => {
			groupCenter.SetActive(true);
		});
		s.AppendCallback(() => {
			groupTopRight.SetActive(true);
		});

		s.Insert(0, tHeader.DOLocalMove(new Vector3(0, 0, 0), 0.35f, true));
		s.Insert(0, tGroupTeamLeft.DOLocalMove(new Vector3(0, 0, 0), 0.3f, true));
		s.Insert(0, tGroupTeamRight.DOLocalMove(new Vector3(0, 0, 0), 0.3f, true));
		s.Insert(0, tButtonClose.DOLocalMove(new Vector3(-25, -25, 0), 0.25f, true));
		s.Insert(0, tButtonBack.DOLocalMove(new Vector3(0, -95, 0), 0.25f, true));

		System.Action showCallback = animationCallback;
		if (showCallback != null) {
			s.AppendCallback(() => {
				showCallback();
			});
		}
		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	/// <summary>
	/// The hide callback runs before the groups are deactivated, so it still sees the panel active.
	/// </summary>
	private void TweenHide() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		tHeader.localPosition = new Vector3(0, 0, 0);
		tGroupTeamLeft.localPosition = new Vector3(0, 0, 0);
		tGroupTeamRight.localPosition = new Vector3(0, 0, 0);
		tButtonClose.localPosition = new Vector3(-25, -25, 0);
		tButtonBack.localPosition = new Vector3(0, -95, 0);

		s.Insert(0, tHeader.DOLocalMove(new Vector3(0, 150, 0), 0.35f, true));
		s.Insert(0, tGroupTeamLeft.DOLocalMove(new Vector3(-480, 0, 0), 0.3f, true));
		s.Insert(0, tGroupTeamRight.DOLocalMove(new Vector3(480, 0, 0), 0.3f, true));
		s.Insert(0, tButtonClose.DOLocalMove(new Vector3(25, -25, 0), 0.25f, true));
		s.Insert(0, tButtonBack.DOLocalMove(new Vector3(0, -150, 0), 0.25f, true));

		System.Action hideCallback = animationCallback;
		if (hideCallback != null) {
			s.AppendCallback(() => {
				hideCallback();
			});
		}

		s.AppendCallback(() => {
			groupCenter.SetActive(false);
		});
		s.AppendCallback(() => {
			groupTopRight.SetActive(false);
		});

		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	#endregion

}
