/*
 * Rebuilds a leaderboard view from a list of scores. Setup destroys the old rows under rootList
 * and creates one prefab row per score with alternating colors. It then asks the grid to
 * reposition and sizes the scroll view's bounds to the row count.
 */
using System.Collections.Generic;
using UnityEngine;
using LuviKunG;

public class LeaderBoardList : MonoBehaviour 
{
    [SerializeField]
    private Transform rootList;
    [SerializeField]
    private LeaderBoardElement prefabElem;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UIScrollView scrollview;
    [SerializeField]
    private List<LeaderBoardElement> leaderBoardElement = new List<LeaderBoardElement>();
    
    public void Setup(List<LeaderboardScore> list, bool isFacebook = false)
    {
        LuviTools.DestroyChild(rootList);
        // Cleared along with the destroyed rows so that index i below always refers to the row
        // just added.
        leaderBoardElement.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            leaderBoardElement.Add(LuviTools.InstantiateAsChildLocal(prefabElem, rootList));
            leaderBoardElement[i].SetColor(i % 2);
            leaderBoardElement[i].Set(list[i], isFacebook);
        }
        grid.repositionNow = true;
        // At 16 units per row, 5 scores give a center y of -80 / 2 - 16 = -56, and the next line
        // gives a bound size of 210 by 80.
        scrollview.boundCenter = new Vector3(0f, list.Count * -16 / 2 - 16, 0f);
        scrollview.boundSize = new Vector3(210f, list.Count * 16, 0f);
    }
}
