// Stand-in for the UI kit's helpers: NGUITools, RealTime and the kit's Localization (language list and current language).
using UnityEngine;

public static partial class NGUITools
{
    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (; trans != null; trans = trans.parent)
        {
            T comp = trans.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>Position of t in the space of root (local offsets added up; scale and rotation left out).</summary>
    public static Vector3 RelativePosition(Transform t, Transform root)
    {
        Vector3 pos = Vector3.zero;
        for (; t != null && t != root; t = t.parent) pos += t.localPosition;
        return pos;
    }
}

public static partial class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
    public static float time { get { return Time.realtimeSinceStartup; } }
}

public static partial class Localization
{
    public static string[] knownLanguages;
    static string mLanguage;

    public static string language
    {
        get
        {
            if (mLanguage == null) mLanguage = PlayerPrefs.GetString("Language", knownLanguages != null && knownLanguages.Length > 0 ? knownLanguages[0] : "English");
            return mLanguage;
        }
        set
        {
            mLanguage = value;
            PlayerPrefs.SetString("Language", value);
        }
    }
}
