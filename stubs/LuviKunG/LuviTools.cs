// Stands in for the LuviKunG toolkit's helpers (LuviKunG.LuviTools) that the game calls on transforms.
using UnityEngine;

namespace LuviKunG
{
    public static partial class LuviTools
    {
        // Children are taken off the parent at once, so a list rebuilt in the same frame does not count them.
        public static void DestroyChild(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Transform child = parent.GetChild(i);
                child.SetParent(null);
                Object.Destroy(child.gameObject);
            }
        }

        public static T InstantiateAsChildLocal<T>(T prefab, Transform parent) where T : Component
        {
            T clone = Object.Instantiate(prefab);
            Transform t = clone.transform;
            t.SetParent(parent, false);
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
            return clone;
        }
    }
}
