/*
 * Builds the plane-selection list from lists the caller supplies. RefreshData destroys the grid's
 * old children and creates one PlaneSelectorElement per available plane under the grid. Each one
 * is marked in use or selected when it appears in the matching list. RefreshGrid repositions and
 * recenters the list and resets the clipping panel horizontally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneSelectorList : MonoBehaviour
{
    public UIScrollView scrollview;
    [SerializeField]
    private UIGrid grid;

	private PlaneData planeData;

	[SerializeField]
	private UICenterOnChild centerOnChild;

	[SerializeField]
	private GameObject prefabSelectorPlane;

	private List<PlaneSelectorElement> selectorList = new List<PlaneSelectorElement>();

	public void RefreshData(List<PlayerPlane> availablePlanes, List<PlayerPlane> inUsePlanes, List<PlayerPlane> selectedPlanes)
	{
		this.planeData = Singleton<GameData>.Instance.planeData;
		this.selectorList.Clear();
		LuviKunG.LuviTools.DestroyChild(this.grid.transform);
		for (int i = 0; i < availablePlanes.Count; i++)
		{
			GameObject gameObject = this.InstantiateAsChild(this.prefabSelectorPlane.gameObject, this.grid.transform, Vector3.zero, Quaternion.identity);
			// Assigning transform.parent keeps the world scale, so the local scale is reset to
			// one.
			gameObject.transform.localScale = Vector3.one;
			PlaneSelectorElement component = gameObject.GetComponent<PlaneSelectorElement>();
			// Exists runs the lambda immediately, so the captured loop index still refers to this
			// plane. A null list marks nothing, and matching uses ==.
			bool inUse = inUsePlanes != null && inUsePlanes.Exists((PlayerPlane x) => x == availablePlanes[i]);
			bool selected = selectedPlanes != null && selectedPlanes.Exists((PlayerPlane x) => x == availablePlanes[i]);
			component.Set(availablePlanes[i], inUse, selected);
			this.selectorList.Add(component);
		}
		// Every element is refreshed a second time here, after all of them have been set.
		this.Refresh();
	}

	public void Refresh()
	{
		if (this.selectorList.Count == 0)
		{
			return;
		}
		foreach (PlaneSelectorElement current in this.selectorList)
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
		Transform parent = this.grid.transform.parent;
		UIPanel component = parent.GetComponent<UIPanel>();
		component.clipOffset = new Vector2(0f, 0f);
		// Only x and z go back to zero; the panel keeps its vertical position.
		component.transform.localPosition = new Vector3(0f, component.transform.localPosition.y, 0f);
	}

	public void UpdateLocalization()
	{
		if (this.selectorList.Count == 0)
		{
			return;
		}
		foreach (PlaneSelectorElement current in this.selectorList)
		{
			current.UpdateLocalization();
		}
	}

	public GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(instant);
		gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = position;
		gameObject.transform.localRotation = quaternion;
		return gameObject;
	}
}
