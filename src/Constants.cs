/*
 * Shared data types. BannerData is a set of independent on/off flags for banners and gameplay
 * prompts, and GameServerState lists result states such as LoginSuccess, NewPlayer and Timeout.
 */
using UnityEngine;

public struct BannerData
{
	public bool gameplay;
	public bool facebookLike;
	public bool rateUs;
	public bool feedback;
	public bool gameplayAds;
	public bool gameplayGiftTimer;
	public bool gameplayGiftBox;
	public bool gameplayMission;
	public bool gameplayGachapon;
	public bool gameplayCoinToGo;
	public bool gameplayOutOfAds;
}

public enum GameServerState
{
	LoginSuccess,
	TokenException,
	NoPlayerFound,
	NewPlayer,
	FailedToRegister,
	SaveSuccessful,
	GetDataSuccess,
	UpdateComplete,
	NotLoginException,
	DataNotLoaded,
	UnknowException,
	SetNameComplete,
	WrongName,
	ErrorName,
	Timeout,
}
