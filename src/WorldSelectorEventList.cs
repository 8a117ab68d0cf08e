using System.Collections.Generic;
using UnityEngine;
using P31UP;

// "World" of the stage selection
// By using world as a pool, holds all the worldselectorelements = 1 for each world
// Basically the central point of stage selection
public class WorldSelectorEventList : MonoBehaviour
{
	public UIScrollView	scrollview;
	public UICenterOnChild	centerOnChild;
	[SerializeField] private UIGrid	grid;
	/*world list that it is going to display.
	With this system it could be possible to show only worlds(and stages) that we want depending the moment (or event)*/
	[HideInInspector] public List<NewWorldProperty> worldEventList;
	private List<WorldSelectorElement> selectorList = new List<WorldSelectorElement>();

	public void Initialize(List<NewWorldProperty> list)
	{
		this.worldEventList = list;
		RefreshData();
		Refresh();
	}

	// First initialization
	void RefreshData()
	{
		// Rebuilding from a new list keeps selectorList and the children of the grid in step.
		selectorList.Clear();
		
		// Old elements are detached and destroyed before the new ones are built; Destroy runs at frame end,
		// so they are detached first to keep the grid from counting them.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = grid.transform.GetChild(i);
			child.parent = null;
			Destroy(child.gameObject);
		}
		
		this.worldEventList.ForEach(world => 
		{								
			// Search world element prefab
			WorldSelectorElement prefab = GameUI<GameUIStageSelection>.Instance.worldElemList.Find(x => x.worldID == world.WorldID);

			// Instantiate it
			GameObject element = InstantiateAsChild(prefab.gameObject, this.transform, Vector3.zero, Quaternion.identity);
			element.transform.localScale = Vector3.one;
			// From here on the variable holds the instance, not the prefab.
			prefab = element.GetComponent<WorldSelectorElement>();

            // Init Element
            prefab.Set(world);
            selectorList.Add(prefab);
		});

		// Realignment
		grid.Reposition();

		// Right recenter
		centerOnChild.Recenter();

		UpdateLocalization();
	}

	// Refresh all worlds
	public void Refresh()
	{
		if (this.selectorList.Count == 0)
		{
			return;
		}

		foreach(var elem in this.selectorList)
		{
			elem.Refresh();
		}
	}

    public void UpdateLocalization()
    {
        if (this.selectorList.Count == 0)
        {
            return;
        }

        foreach (var elem in this.selectorList)
        {
            elem.UpdateLocalization();
        }
    }

    public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
    {
        GameObject clone = GameObject.Instantiate(instant);
        clone.transform.parent = parent;
        clone.transform.localPosition = position;
        clone.transform.localRotation = quaternion;
        return clone;
    }
}
