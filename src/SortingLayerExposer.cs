/*
 * Applies the sorting layer name and order set in the inspector to a MeshRenderer once, at Start.
 * Reset fills mesh with this object's MeshRenderer when the component is added.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{
    public MeshRenderer mesh;
    public int SortingOrder;
    public string SortingLayerName = "Default";

    private void Start()
    {
        mesh.sortingLayerName = SortingLayerName;
        mesh.sortingOrder = SortingOrder;

        Debug.LogWarning("Active Depth");
    }

    private void Reset()
    {
        mesh = gameObject.GetComponent<MeshRenderer>();
    }
}
