/*
 * Builds the achievement screen under a UITable from serialized templates. Each header in
 * GameData's achievement data gets one AchievementSet, and each set holds one AchievementElement
 * per achievement. Start builds everything once and then refreshes it. Refresh and
 * UpdateLocalization fan out to every built set and row.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementList : MonoBehaviour
{
    [SerializeField]
    private UITable uiTable;
    [SerializeField]
    private AchievementSet group;
    [SerializeField]
    private AchievementElement prefab;

    private List<AchievementSet> achievementSet = new List<AchievementSet>();

    private List<AchievementElement> achievementList = new List<AchievementElement>();

    void Start ()
    {
        RefreshData();
        Refresh();
    }

    void RefreshData()
    {
        AchievementData achievementData = Singleton<GameData>.Instance.achievementData;

        this.achievementSet = new List<AchievementSet>();
        this.achievementList = new List<AchievementElement>();

        // Destroy is deferred to the end of the frame, so removing children while looping over the
        // transform does not disturb the loop.
        foreach (Transform t in uiTable.transform)
            Destroy(t.gameObject);

        foreach(var achieveHeader in achievementData.headerProperty)
        {
            GameObject set = InstantiateAsChild(group.gameObject, uiTable.transform, Vector3.zero, Quaternion.identity);
            set.transform.localScale = Vector3.one;
            AchievementSet setTmp = set.GetComponent<AchievementSet>();
            setTmp.Set(achieveHeader);
            achievementSet.Add(setTmp);
            foreach(var achievement in achieveHeader.achievementProperty)
            {

                // Rows go under the set's own table rather than the outer one, so each header
                // groups its own achievements.
                GameObject achiev = InstantiateAsChild(prefab.gameObject, setTmp.uiTable.transform, Vector3.zero, Quaternion.identity);
                achiev.transform.localScale = Vector3.one;
                AchievementElement achievTmp = achiev.GetComponent<AchievementElement>();
                achievTmp.Set(achievement);
                achievementList.Add(achievTmp);
            }

            // Setting repositionNow on each inner table and then on the outer one makes every
            // UITable lay out its children again.
            setTmp.uiTable.repositionNow = true;
        }

        uiTable.repositionNow = true;
    }

    public void Refresh()
    {
        // Both lists stay empty until RefreshData runs, so calls made before Start, or when there
        // are no headers, do nothing.
        if (achievementSet.Count == 0)
            return;
        if (achievementList.Count == 0)
            return;

        foreach (AchievementSet i in achievementSet)
        {
            i.Refresh();
        }

        foreach (AchievementElement j in achievementList)
        {
            j.Refresh();
        }
    }
	
	public void UpdateLocalization()
	{
		if (achievementSet.Count == 0)
            return;
        if (achievementList.Count == 0)
            return;

        foreach (AchievementSet i in achievementSet)
        {
            i.UpdateLocalization();
        }

        foreach (AchievementElement j in achievementList)
        {
            j.UpdateLocalization();
        }
	}

    public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
    {
        GameObject inst = Instantiate(instant);
        // Assigning transform.parent keeps the world transform. Local position and rotation are
        // therefore overwritten here, and callers reset local scale afterward.
        inst.transform.parent = parent;
        inst.transform.localPosition = position;
        inst.transform.localRotation = quaternion;
        return inst;
    }
}
