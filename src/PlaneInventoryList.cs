/*
 * Builds and refreshes the inventory list of the player's owned planes. RefreshData destroys the
 * grid's old children, creates one PlaneInventoryElement per owned plane and refreshes them all.
 * RefreshGrid repositions the grid, recenters it and resets the clipping panel so the list shows
 * from its start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneInventoryList : MonoBehaviour
{
    public UIScrollView scrollview;
    [SerializeField]
    private UIGrid grid;

	private PlaneData planeData;

	[SerializeField]
	private UICenterOnChild centerOnChild;

	[SerializeField]
	private GameObject prefabSelectorPlane;

	private List<PlaneInventoryElement> selectorList = new List<PlaneInventoryElement>();

	public void RefreshData()
	{
		this.planeData = Singleton<GameData>.Instance.planeData;
		this.selectorList.Clear();
		LuviKunG.LuviTools.DestroyChild(this.grid.transform);
		List<PlayerPlane> planeList = Singleton<PlayerDataManager>.Instance.playerData.PlaneList;
		for (int i = 0; i < planeList.Count; i++)
		{
			GameObject gameObject = this.InstantiateAsChild(this.prefabSelectorPlane.gameObject, base.gameObject.transform, Vector3.zero, Quaternion.identity);
			// Assigning transform.parent keeps the world scale, so the local scale is reset to one
			// to restore the prefab's own size.
			gameObject.transform.localScale = Vector3.one;
			PlaneInventoryElement component = gameObject.GetComponent<PlaneInventoryElement>();
			component.Set(planeList[i]);
			this.selectorList.Add(component);
		}
		this.Refresh();
	}

	public void Refresh()
	{
		if (this.selectorList.Count == 0)
		{
			return;
		}
		foreach (PlaneInventoryElement current in this.selectorList)
		{
			current.Refresh();
		}
	}

	public void RefreshGrid()
	{
		this.grid.repositionNow = true;
		this.centerOnChild.Recenter();
		this.ResetScrollRectPos();
	}

	private void ResetScrollRectPos()
	{
		// The grid's parent must carry the UIPanel. Its clip offset and its local position both
		// return to zero.
		Transform parent = this.grid.transform.parent;
		UIPanel component = parent.GetComponent<UIPanel>();
		component.clipOffset = new Vector2(0f, 0f);
		parent.localPosition = Vector3.zero;
	}

	public void UpdateLocalization()
	{
		if (this.selectorList.Count == 0)
		{
			return;
		}
		foreach (PlaneInventoryElement current in this.selectorList)
		{
			current.UpdateLocalization();
		}
	}

	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(instant);
		// Assigning parent keeps the world pose, and the next two lines then overwrite local
		// position and rotation with the given values.
		gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = position;
		gameObject.transform.localRotation = quaternion;
		return gameObject;
	}
}
