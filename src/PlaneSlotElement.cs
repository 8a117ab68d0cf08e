/*
 * Base for plane slot cards, holding the shown player plane and the static properties that
 * subclasses look up for it.
 */
using UnityEngine;

public class PlaneSlotElement : MonoBehaviour
{
    private PlayerPlane planeElement;

    protected NewPlaneProperty planeProperty;
    public PlayerPlane PlaneElement
    {
        get
        {
            return this.planeElement;
        }
        set
        {
            this.planeElement = value;
        }
    }
}
