using UnityEngine;

public class SecretData : MonoBehaviour {

    [SerializeField]
    private Sprite logoEng;
    [SerializeField]
    private Sprite logoThai;
    [SerializeField]
    private UI2DSprite LogoSprite;

    private int blueWingsCount;
    private GameOption.GameOptionProperty optionProperty;
    public int selectBlueWingsID = 2001;

    void Awake()
    {
        Singleton<SecretData>.Instance = this;
    }

	void Start()
    {
        optionProperty = Singleton<GameOption>.Instance.optionProperty;
    }

    public void SecretVivi()
    {
        if (blueWingsCount < 100)
        {
            if (!optionProperty.OptionBGM && optionProperty.OptionSFX)
            {
                blueWingsCount++;
                SoundManager.PlaySFX("ViviPlane");
            }
        }
        else if (!Singleton<GameData>.Instance.playerData.PlaneList.Exists(x => x.PlaneID == selectBlueWingsID))
        {
            NewPlaneProperty plane = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == selectBlueWingsID);
            Singleton<GameData>.Instance.AddPlayerPlane(new PlayerPlane { PlaneID = plane.PlaneID, IsNew = true});
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
            GameUI<GameUIAchievementPopup>.Instance.SetUnlockPlane(plane.PlaneNameKey, 1);
            Singleton<GameData>.Instance.Save();
        }
    }

    public void SecretLogo()
    {
        if (GarnoviaLocalization.CurrentLanguage == LanguageCode.TH)
        {
            float r = Random.Range(0f, 1f);
            if (r < 0.05f)
            {
                LogoSprite.sprite2D = logoThai;
            }
            else
            {
                LogoSprite.sprite2D = logoEng;
            }
        }
    }

}
