/*
 * Picks one end-of-round banner at random by weight. RandomShowBanner makes sure three player
 * statuses exist and turns them, the game mode and a call count into weights. It then normalises
 * the weights into shares and draws one. CalculateBannerGameplay reads the chosen BannerData, so
 * it must run after that call.
 */
using UnityEngine;

public class BannerManager : MonoBehaviour
{
	public int showingCount = 0;

	private float weightGameplay;
	private float weightFacebookLike;
	private float weightRateUs;
	private float weightFeedback;

	private float percentGameplay;
	private float percentFacebookLike;
	private float percentRateUs;
	private float percentFeedback;

	private float percent;
	private float rand;

	private PlayerStatus sFacebook;
	private PlayerStatus sReview;
	private PlayerStatus sFeedback;

	public BannerData bannerData;

	void Awake()
	{
		Singleton<BannerManager>.Instance = this;
	}

	public void RandomShowBanner()
	{
		showingCount++;
		weightGameplay = 6; 

		#region Define Status

		if(!Singleton<GameData>.Instance.GetPlayerStatus(ref sFacebook, "FacebookPageLike"))
		{
			sFacebook = new PlayerStatus()
			{
				StatusID = "FacebookPageLike",
				Value = false
			};
			
			// Reached only when the lookup found no status, so a failed add means the lookup and
			// the add disagree.
			if(!Singleton<GameData>.Instance.AddPlayerStatus(sFacebook))
				throw new System.InvalidOperationException("Already have a status while trying to add new one");
		}
		
		if(!Singleton<GameData>.Instance.GetPlayerStatus(ref sReview, "GameReviewStore"))
		{
			sReview = new PlayerStatus()
			{
				StatusID = "GameReviewStore",
				Value = false
			};
			
			if(!Singleton<GameData>.Instance.AddPlayerStatus(sReview))
				throw new System.InvalidOperationException("Already have a status while trying to add new one");
		}

		if(!Singleton<GameData>.Instance.GetPlayerStatus(ref sFeedback, "FeedBackUs"))
		{
			sFeedback = new PlayerStatus()
			{
				StatusID = "FeedBackUs",
				Value = false
			};
			
			if(!Singleton<GameData>.Instance.AddPlayerStatus(sFeedback))
				throw new System.InvalidOperationException("Already have a status while trying to add new one");
		}

		#endregion

		#region Define Weight

		#region Facebook

		if((bool)sFacebook.Value)
		{
			weightFacebookLike = 0;
		}
		else
		{
			weightFacebookLike = 1;
		}

		#endregion

		#region Review

		if(Singleton<GameManager>.Instance.stageProperty.StageGameMode == GameMode.Quest)
		{
			if((bool)sReview.Value)
			{
				weightRateUs = 0;
			}
			else
			{
				weightRateUs = 1;
			}
		}
		else
		{
			weightRateUs = 0;
		}
		

		#endregion

		#region Feedback

		if((bool)sFeedback.Value)
		{
			weightFeedback = 0;
		}
		else if(showingCount == 5)
		{
			weightGameplay = 0;
			weightFacebookLike = 0;
			weightRateUs = 0;
			weightFeedback = 100;
		}
		else 
		{	
			weightFeedback = 0;
		}

		#endregion

		#endregion

		#region Define Percent

		// Each weight is divided by the sum of all four, and that sum is never zero because
		// gameplay stays 6 unless feedback is 100. For example, with the page not liked, Quest
		// mode, no review and not the fifth call, the weights 6, 1, 1, 0 give 0.75, 0.125, 0.125
		// and 0.
		percentGameplay = weightGameplay / (weightGameplay + weightFacebookLike + weightRateUs + weightFeedback);
		percentFacebookLike = weightFacebookLike / (weightGameplay + weightFacebookLike + weightRateUs + weightFeedback);
		percentRateUs = weightRateUs / (weightGameplay + weightFacebookLike + weightRateUs + weightFeedback);
		percentFeedback = weightFeedback / (weightGameplay + weightFacebookLike + weightRateUs + weightFeedback);

		#endregion

		#region Banner Random
		
		// rand is matched against running totals of the shares: with the shares above, 0.8 lies in
		// [0.75, 0.875) and picks the page like banner. A value at or past the total, such as
		// exactly 1, falls to the last branch and leaves every flag false.
		rand = Random.Range(0f,1f);
		
		if(rand >= 0 && rand < percentGameplay)
		{
			bannerData = new BannerData() { gameplay = true };
		}
		else if(rand >= (percentGameplay) && rand < (percentGameplay + percentFacebookLike))
		{
			bannerData = new BannerData() { facebookLike = true };
		}
		else if(rand >= (percentGameplay + percentFacebookLike) && rand < (percentGameplay + percentFacebookLike + percentRateUs))
		{
			bannerData = new BannerData() { rateUs = true };
		}
		else if(rand >= (percentGameplay + percentFacebookLike + percentRateUs) && rand < (percentGameplay + percentFacebookLike + percentRateUs + percentFeedback))
		{
			bannerData = new BannerData() { feedback = true };
		}
		else
		{
			bannerData = new BannerData();
		}

		#endregion
	}

	public void CalculateBannerGameplay()
	{
		if(bannerData.gameplay)
		{
			#region Bonus Loot

			// One draw serves both ad flags: below 0.5 the ad banner is used if a video can be
			// watched, and otherwise the out-of-ads banner if the session's ads are used up; from
			// 0.5 up both stay false.
			rand = Random.Range(0f,1f);
			bannerData.gameplayAds = rand < .5f && Singleton<GachaponGiftManager>.Instance.CanWatchVideoAds();
			bannerData.gameplayOutOfAds = rand < .5f && !bannerData.gameplayAds && Singleton<GachaponGiftManager>.Instance.IsRunOutOfAdsPerSession();
			// The gift timer shows only when neither ad flag is set and no gift is ready, while
			// the gift box is set whenever a gift is ready.
			bannerData.gameplayGiftTimer = !bannerData.gameplayAds && !bannerData.gameplayOutOfAds && !Singleton<GachaponGiftManager>.Instance.CanGetGift();
			bannerData.gameplayGiftBox = Singleton<GachaponGiftManager>.Instance.CanGetGift();

			#endregion

			#region Mission

			bannerData.gameplayMission = Singleton<MissionManager>.Instance.IsShowMissionSelection;

			#endregion

			#region Gachapon

			bannerData.gameplayGachapon = Singleton<GachaponGiftManager>.Instance.CanPlayGachapon();
			// A fresh draw gives coin-to-go a half chance, and only when gachapon cannot be
			// played.
			rand = Random.Range(0f,1f);
			bannerData.gameplayCoinToGo = rand < .5f && !bannerData.gameplayGachapon;

			#endregion
		}
	}
}
