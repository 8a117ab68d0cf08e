/*
 * Sets point filtering on the texture of every listed font in Awake, so glyph pixels stay sharp
 * when scaled.
 */
using UnityEngine;

public class GameSetupFont : MonoBehaviour
{
    public Font[] text;

    void Awake()
    {
        FontFilterModePoint();
    }

    void FontFilterModePoint()
    {
        foreach (Font f in text)
        {
            f.material.mainTexture.filterMode = FilterMode.Point;
        }
    }
}
