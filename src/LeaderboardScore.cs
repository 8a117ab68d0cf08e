/*
 * One leaderboard row: rank, player, score and several display flags.
 */
using UnityEngine;

public struct LeaderboardScore
{
	public int rank;
	public int planeID;
	public string name;
	public int score;
	public bool isMe;
	public bool isNull;
	public bool isDot;
	public bool isShowTrophy;
	public string facebookID;
}
