/*
 * Passes one world's data to its lock node, every stage node and the optional get-plane node. Set
 * stores the world and must run before Refresh or UpdateLocalization, which read it.
 */
using UnityEngine;

// UI element of each world selection

public class WorldSelectorElement : MonoBehaviour 
{
	public int worldID;

	[SerializeField] private UIDragScrollView[] scrollview;

	[SerializeField] private WorldStageSelection[] nodeList;
	[SerializeField] private WorldStageLock nodeLock;
	[SerializeField] private WorldStageGetPlane nodeGetPlane;
    [SerializeField] private LocalizationNode LCK_WorldText;

	private NewWorldProperty worldProperty;

    // First initialization of the element
    public void Set(NewWorldProperty world)
	{
		this.worldProperty = world;

		Refresh();
	}

	// Refresh the element
	public void Refresh()
	{
		// Lock part refresh
		if(!this.worldProperty.IsNoNextWorld)
		{
			this.nodeLock.Set(this.worldProperty);
		}

		// With no stage nodes the method returns here, so the get-plane node is not refreshed
		// either.
		if (nodeList.Length == 0)
		{
			return;
		}

		foreach(var node in nodeList)
		{
			node.Set(this.worldProperty);
		}

		if(nodeGetPlane != null)
		{
			nodeGetPlane.Set(this.worldProperty);
		}
	}
	
	public void UpdateLocalization()
    {
        if (nodeGetPlane != null)
        {
            nodeGetPlane.UpdateLocalization();
        }
        
        // Each localized child is optional and skipped when unassigned.
        if (LCK_WorldText != null)
        {
            LCK_WorldText.Set(worldProperty.WorldNameKey);
        }
    }
}
