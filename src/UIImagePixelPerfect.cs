/*
 * Keeps the UITexture on its object at the pixel size of the texture it shows, so a thumbnail
 * swapped in at run time is not stretched.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UIImagePixelPerfect : MonoBehaviour
{
	UITexture target;
	Texture shown;

	void Awake()
	{
		target = GetComponent<UITexture>();
	}

	void LateUpdate()
	{
		if (target != null && target.mainTexture != shown)
		{
			shown = target.mainTexture;
			target.MakePixelPerfect();
		}
	}
}
