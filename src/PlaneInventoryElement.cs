/*
 * Shows one owned plane as an inventory card. Set stores the plane, looks up its static properties
 * by PlaneID, connects the card's drag areas to the inventory list and draws it. Refresh redraws
 * the name, sprite, level, power, rank stars and new-plane marker from the stored plane. Tapping
 * details clears the new flag and opens the details view.
 */
using UnityEngine;

public class PlaneInventoryElement : PlaneSlotElement
{
    [SerializeField]
    private GameObject notification;

    [SerializeField]
    private UIButton buttonDetails;

    [SerializeField]
    private Color backgroundAvailablePlane;

    [SerializeField]
    private Color backgroundNewPlane;

    [SerializeField]
    [Header("Plane Details")]
    private UILabel planeName;

    [SerializeField]
    private UISprite planeSprite;

    [SerializeField]
    private UILabel planePixelPower;

    [SerializeField]
    private System.Collections.Generic.List<UISprite> planeMaxRank;

    [SerializeField]
    private System.Collections.Generic.List<UISprite> planeRank;

    [SerializeField]
    private LocalizationNode LCK_LevelShort;

    [SerializeField]
    private UIDragScrollView[] scrollview;

    public void Set(PlayerPlane plane)
    {
        base.PlaneElement = plane;
        // Find returns null when no property has this PlaneID, and Refresh reads planeProperty
        // without a check, so every owned plane needs a matching entry.
        this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == base.PlaneElement.PlaneID);
        UIDragScrollView[] array = this.scrollview;
        for (int i = 0; i < array.Length; i++)
        {
            UIDragScrollView uIDragScrollView = array[i];
            // Points each drag area at the inventory list's scroll view, so dragging on the card
            // moves that list.
            uIDragScrollView.scrollView = GameUI<GameUIPlaneInventory>.Instance.planeList.scrollview;
        }
        // The level node gets its key before Refresh formats its cached text with the level.
        this.UpdateLocalization();
        this.Refresh();
    }

    public void Refresh()
    {
        this.planeName.text = this.planeProperty.PlaneNameKey;
        this.planeSprite.spriteName = this.planeProperty.PlaneName;
        this.LCK_LevelShort.text = this.LCK_LevelShort.ProcessLocalizedString(this.LCK_LevelShort.cacheText, new string[]
        {
            base.PlaneElement.Level.ToString()
        });
        // N1 gives one decimal place, so a power of 12.34 shows as X12.3.
        this.planePixelPower.text = string.Format("X{0}", base.PlaneElement.PixelPower.ToString("N1"));
        // planeRank is indexed with the same bound, so it needs at least as many sprites as
        // planeMaxRank. With MaxRank 3 and Rank 1, three max-rank sprites and one rank sprite are
        // shown.
        for (int i = 0; i < this.planeMaxRank.Count; i++)
        {
            this.planeMaxRank[i].gameObject.SetActive(i < base.PlaneElement.MaxRank);
            this.planeRank[i].gameObject.SetActive(i < base.PlaneElement.Rank);
        }
        if (base.PlaneElement.IsNew)
        {
            this.notification.SetActive(true);
            this.buttonDetails.defaultColor = this.backgroundNewPlane;
        }
        else
        {
            this.notification.SetActive(false);
            this.buttonDetails.defaultColor = this.backgroundAvailablePlane;
        }
    }

    public void UpdateLocalization()
    {
        this.LCK_LevelShort.Set("PLANE_LV_SHORT", new string[0]);
    }

    public void OnButtonDetailsClick()
    {
        SoundManager.PlaySFX("Accept");
        // Cleared before details open, so the card shows as seen at its next Refresh.
        base.PlaneElement.IsNew = false;
        Singleton<GameControl>.Instance.ShowDetailsFromPlaneInventory(base.PlaneElement);
        Singleton<GameAnalyticsManager>.Instance.InventoryTapPlane();
    }
}
