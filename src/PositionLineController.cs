/*
 * Collects distance markers for the player's best distance and friends' scores and sorts them by
 * position. It hands them out one at a time through GetNextDistance until ClearDistance resets the
 * list. Show draws the best entry on currentPos and friend entries on the friend lines in list
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PositionLineController : MonoBehaviour {

	public PositionLine currentPos;
	public List<FriendPositionLine> friendsPos;

	public List<DistancePositionData> distanceData = new List<DistancePositionData>();

	private int distanceIndex;

	public void Show() {
		int frenIndex = 0;
		for (int i = 0; i < distanceData.Count; i++) {
			if (distanceData[i].type == DistancePositionType.BestDistance) {
				// With several best entries, the last one shown wins, since all use the same line.
				currentPos.Show(distanceData[i].position);
			} else if (distanceData[i].type == DistancePositionType.FriendDistance) {
				// Friend entries beyond the number of friend lines are not shown.
				if (frenIndex < friendsPos.Count) {
					friendsPos[frenIndex].Show(distanceData[i].name, distanceData[i].position);
					frenIndex++;
				}
			}
		}
	}
	
	public void Hide() {
		currentPos.Hide();
		friendsPos.ForEach(x => x.Hide());
	}

	public void AddDistance(DistancePositionType destType, float bestScore, int pos, string playerName) {
		distanceData.Add(new DistancePositionData() { type = destType, position = pos, score = bestScore, name = playerName });
	}

	public void AddFriendsDistance(List<LeaderboardScore> score) {
		if (score == null || score.Count == 0) {
			return;
		}
		int frenIndex = 0;
		for (int i = 0; i < score.Count; i++) {
			if (score[i].isMe == false) {
				// The player's own entry and scores of zero or less are skipped; the score becomes
				// the marker position.
				if (score[i].score > 0) {
					// The cap counts per call, so each call adds at most friendsPos.Count entries.
					if (frenIndex < friendsPos.Count) {
						distanceData.Add(new DistancePositionData() { type = DistancePositionType.FriendDistance, position = score[i].score, name = score[i].name });
						frenIndex++;
					}
				}
			}
		}
	}

	public void SortDistance() {
		// Ascending order: positions 300, 120 and 450 become 120, 300, 450.
		distanceData.Sort((DistancePositionData a, DistancePositionData b) => {
			if (a.position == b.position) {
				return 0;
			} else if (a.position > b.position) {
				return 1;
			} else if (a.position < b.position) {
				return -1;
			}
			return 0;
		});
	}

	public DistancePositionData GetNextDistance() {
		// Returns null once distanceIndex reaches Count; otherwise returns the entry and advances.
		return (distanceIndex + 1 > distanceData.Count) ? null : distanceData[distanceIndex++];
	}

	public void ClearDistance() {
		distanceIndex = 0;
		distanceData.Clear();
	}
}
