/*
 * Declares the remotely tuned game values with Leanplum: prices and rewards, gift box odds,
 * tutorial settings, survival world distances and test group names. Each Var.Define registers a
 * name with a default. The matching property reads its Value, which stays the default until
 * Leanplum delivers a server value. The variables are defined only in Start, so reading a property
 * earlier hits an unassigned field.
 */
using LeanplumSDK;
using UnityEngine;

public class LeanplumManager : MonoBehaviour
{
	//===========================
	// LeanplumVariable
	//===========================
    LeanplumSDK.Var<int>			gachaponPrice;
    LeanplumSDK.Var<int>			giftPrize1;
    LeanplumSDK.Var<int>			giftPrize2;
    LeanplumSDK.Var<int>			giftPrize3;
    LeanplumSDK.Var<float>			giftChance1;
    LeanplumSDK.Var<float>			giftChance2;
    LeanplumSDK.Var<float>			giftChance3;
    LeanplumSDK.Var<int>			videoadsCoinAmount;

    LeanplumSDK.Var<bool>			tutorialEnabled;
    LeanplumSDK.Var<int>			tutorialDistance;
    LeanplumSDK.Var<bool>			tutorialMode;

    LeanplumSDK.Var<float>			survivalWorldChangeDistance;
    LeanplumSDK.Var<float>			survivalWorldJumpDistance;

    LeanplumSDK.Var<string>			testGroupGachapon;
    LeanplumSDK.Var<string>			testGroupGift;
    LeanplumSDK.Var<string>			testGroupVideoAds;
    LeanplumSDK.Var<string>			testGroupTutorial;
    LeanplumSDK.Var<string>			testGroupDefaultMode;

	//===========================
	// Unity
	//===========================
	void Awake()
	{
		Singleton<LeanplumManager>.Instance 	= this;
	}
	void Start()
	{
		Initialize();
	}
	//===========================
	// Public methods
	//===========================
	public void Initialize()
	{
		// Names such as Gachapon.RollPrice are the keys on the Leanplum side; renaming one defines
		// a new variable, and the old server value is no longer read.
		gachaponPrice							= LeanplumSDK.Var.Define("Gachapon.RollPrice", 100);
		giftPrize1								= LeanplumSDK.Var.Define("GiftBox.Prize.1", 40);
		giftPrize2								= LeanplumSDK.Var.Define("GiftBox.Prize.2", 60);
		giftPrize3								= LeanplumSDK.Var.Define("GiftBox.Prize.3", 80);
		// The default chances 0.3, 0.4 and 0.3 add up to 1.0 and pair with prizes of 40, 60 and
		// 80.
		giftChance1								= LeanplumSDK.Var.Define("GiftBox.Chance.1", 0.3f);
		giftChance2								= LeanplumSDK.Var.Define("GiftBox.Chance.2", 0.4f);
		giftChance3								= LeanplumSDK.Var.Define("GiftBox.Chance.3", 0.3f);
		videoadsCoinAmount						= LeanplumSDK.Var.Define("Ads.VideoAdsPrize", 20);

		tutorialEnabled							= LeanplumSDK.Var.Define("Tutorial.Enabled", true);
		tutorialDistance						= LeanplumSDK.Var.Define("Tutorial.Distance", 20);
		tutorialMode							= LeanplumSDK.Var.Define("Tutorial.Mode", false);

		// Both survival distances default to 150.
		survivalWorldChangeDistance 			= LeanplumSDK.Var.Define("Gameplay.Survival.WorldChangeDistance", 150.0f);
		survivalWorldJumpDistance 				= LeanplumSDK.Var.Define("Gameplay.Survival.WorldJumpDistance", 150.0f);

		// Every test group reads Default until a server value arrives.
		testGroupGachapon 						= LeanplumSDK.Var.Define("TestGroup.Gachapon", "Default");
		testGroupGift							= LeanplumSDK.Var.Define("TestGroup.Gift", "Default");
		testGroupVideoAds						= LeanplumSDK.Var.Define("TestGroup.VideoAds", "Default");
		testGroupTutorial						= LeanplumSDK.Var.Define("TestGroup.Tutorial", "Default");
		testGroupDefaultMode					= LeanplumSDK.Var.Define("TestGroup.DefaultMode", "Default");
	}
	//===========================
	// Property
	//===========================
	public int		GachaponPrice			=> gachaponPrice.Value;
	public int		GiftPrize1				=> giftPrize1.Value;
	public int		GiftPrize2				=> giftPrize2.Value;
	public int		GiftPrize3				=> giftPrize3.Value;
    public float	GiftChance1				=> giftChance1.Value;
    public float	GiftChance2				=> giftChance2.Value;
    public float	GiftChance3				=> giftChance3.Value;
    public int		VideoAdsCoinAmount		=> videoadsCoinAmount.Value;

    public bool		TutorialEnabled			=> tutorialEnabled.Value;
    public int		TutorialDistance		=> tutorialDistance.Value;
    public bool		TutorialMode			=> tutorialMode.Value;

    public float	WorldChangeDistance 	=> survivalWorldChangeDistance.Value;
    public float	WorldJumpDistance 		=> survivalWorldJumpDistance.Value;

    public string	TestGroupGachapon		=> testGroupGachapon.Value;
    public string	TestGroupGift			=> testGroupGift.Value;
    public string	TestGroupVideoAds		=> testGroupVideoAds.Value;
    public string	TestGroupTutorial		=> testGroupTutorial.Value;
    public string	TestGroupDefaultMode	=> testGroupDefaultMode.Value;
}
