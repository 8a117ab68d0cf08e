/*
 * On Start, builds one element for each world in the game data that is not hidden from selection.
 * Each element is cloned from the matching prefab in the stage-selection UI's list, placed under
 * this object and given its world. The grid is then realigned, centered and localized. Refresh and
 * UpdateLocalization forward to every built element.
 */
using System.Collections.Generic;
using UnityEngine;
using P31UP;

// "World" of the stage selection
// By using world as a pool, holds all the worldselectorelements = 1 for each world
// Basically the central point of stage selection
public class WorldSelectorList : MonoBehaviour
{
	public UIScrollView	scrollview;
	public UICenterOnChild	centerOnChild;
	[SerializeField] private UIGrid	grid;

	/// <summary>
	/// True once RefreshData has built the elements.
	/// </summary>
	public bool IsInit { get; private set; }

	private List<WorldSelectorElement> selectorList = new List<WorldSelectorElement>();

	void Start()
	{
		this.RefreshData();
		this.Refresh();
	}
	
	// First initialization
	void RefreshData()
	{
		var worldData = Singleton<GameData>.Instance.worldData;
		
		this.selectorList = new List<WorldSelectorElement>();
		
		foreach (Transform child in grid.transform)
		{
			Destroy(child.gameObject);
		}
		
		worldData.WorldList.ForEach(world => 
		{
			// Returning here skips only this world.
			if(world.IsHideFromSelection)
				return;
							
			// Search world element prefab
			WorldSelectorElement prefab = GameUI<GameUIStageSelection>.Instance.worldElemList.Find(x => x.worldID == world.WorldID);

			// Instantiate it
			GameObject element = InstantiateAsChild(prefab.gameObject, this.transform, Vector3.zero, Quaternion.identity);
			element.transform.localScale = Vector3.one;
			// Switches to the clone's component so Set acts on the new instance, not the prefab.
			prefab = element.GetComponent<WorldSelectorElement>();

            // Init Element
            prefab.Set(world);
            this.selectorList.Add(prefab);
		});

		// Realignment
		grid.Reposition();

		// Right recenter
		centerOnChild.Recenter();
		
		IsInit = true;

		UpdateLocalization();
	}

	// Refresh all worlds
	public void Refresh()
	{
		// Nothing to refresh before RefreshData has run.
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

    /// <summary>
    /// Clones the object, parents it, then sets position and rotation relative to that parent;
    /// scale is left to the caller.
    /// </summary>
    public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
    {
        GameObject clone = GameObject.Instantiate(instant);
        clone.transform.parent = parent;
        clone.transform.localPosition = position;
        clone.transform.localRotation = quaternion;
        return clone;
    }

}
