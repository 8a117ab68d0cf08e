// The typed `show` command: prints the active panels (objects holding a GameUI* component that is
// showing) with the texts of their visible labels, and the plane's position while a run is on. `show X` prints
// only the panels whose type or object name contains X.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterShow()
    {
        EngineHost.Commands["show"] = Show;
    }

    public static void Show(string arg)
    {
        var panels = new List<MonoBehaviour>();
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (mb != null && IsPanel(mb) && mb.gameObject.activeInHierarchy) panels.Add(mb);
        string filter = (arg ?? "").Trim();
        panels.Sort((a, b) => string.CompareOrdinal(a.GetType().Name, b.GetType().Name));
        var owners = new HashSet<GameObject>();
        foreach (MonoBehaviour p in panels) owners.Add(p.gameObject);

        var shown = new List<string>();
        foreach (MonoBehaviour p in panels)
        {
            if (filter.Length > 0 && p.GetType().Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0
                && p.gameObject.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) < 0) continue;
            var lines = new List<string>();
            foreach (UILabel label in p.GetComponentsInChildren<UILabel>(true))
            {
                if (!label.gameObject.activeInHierarchy || !label.enabled || label.finalAlpha <= 0f || string.IsNullOrEmpty(label.text) || Clipped(label.transform)) continue;
                if (PanelOf(label.transform, owners) != p.gameObject) continue; // a nested panel prints its own labels
                lines.Add("  " + label.text.Replace("\r", "").Replace("\n", " | "));
            }
            // A panel that doesn't tell whether it is showing counts as shown while it shows a text.
            if (lines.Count == 0 && p.GetType().GetProperty("IsShowing") == null) continue;
            shown.Add("[" + p.GetType().Name + "] " + p.gameObject.name);
            shown.AddRange(lines);
        }
        Console.WriteLine(shown.Count == 0 ? "no panel" : string.Join(Environment.NewLine, shown));

        string plane = PlanePositionLine();
        if (plane != null) Console.WriteLine(plane);
    }

    // Panels register themselves as GameUI<T>.Instance; one that tells whether it is showing is
    // printed only while it is.
    static bool IsPanel(MonoBehaviour mb)
    {
        Type t = mb.GetType();
        if (!t.Name.StartsWith("GameUI") || t.IsGenericType) return false;
        var showing = t.GetProperty("IsShowing");
        return showing == null || showing.PropertyType != typeof(bool) || (bool)showing.GetValue(mb);
    }

    // A clipping panel (one whose clip region has a size) hides what lies outside its region.
    static bool Clipped(Transform t)
    {
        foreach (UIPanel panel in t.GetComponentsInParent<UIPanel>(true))
        {
            Vector4 clip = panel.baseClipRegion;
            Vector3 pos = NGUITools.RelativePosition(t, panel.transform) - (Vector3)panel.clipOffset;
            if (clip.z > 0f && (Mathf.Abs(pos.x - clip.x) > clip.z / 2f || Mathf.Abs(pos.y - clip.y) > clip.w / 2f)) return true;
        }
        return false;
    }

    static GameObject PanelOf(Transform t, HashSet<GameObject> owners)
    {
        for (; t != null; t = t.parent)
            if (owners.Contains(t.gameObject)) return t.gameObject;
        return null;
    }
}
