// Fills a composed object's inspector fields the way its prefab would: each empty serialized field
// that holds a GameObject or a component gets a child object of its own, named after the field
// (arrays and lists get `count` of them); fields whose type is a panel or a manager point at the
// scene's own instance once the whole scene is composed. As in a loaded scene, a serialized array or
// list is never null (empty where it holds plain values), nor is a serializable class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static readonly List<Component> made = new List<Component>();
    static readonly List<(Component owner, FieldInfo field)> shared = new List<(Component, FieldInfo)>();

    /// <summary>A new object holding T, its fields filled, under parent (or at the root).</summary>
    public static T Make<T>(string name, Transform parent = null, int count = 3) where T : Component
    {
        return (T)Make(typeof(T), name, parent, count);
    }

    static Component Make(Type type, string name, Transform parent, int count, int depth = 0)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        if (type == typeof(LocalizationNode))
        {
            go.AddComponent<UILabel>();
            type = typeof(LocalizationNodeNGUI);
        }
        Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
        made.Add(c);
        if (depth < 4) Fill(c, count, depth);
        go.SetActive(true);
        return c;
    }

    static void Fill(Component c, int count, int depth)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                if (et != null && Makeable(et) && !Shared(et))
                {
                    IList list = ft.IsArray ? Array.CreateInstance(et, count) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < count; i++)
                    {
                        object o = Part(et, f.Name + i, c.transform, count, depth);
                        if (ft.IsArray) list[i] = o; else list.Add(o);
                    }
                    f.SetValue(c, list);
                }
                else if (et == null && Makeable(ft))
                {
                    if (Shared(ft)) shared.Add((c, f));
                    else f.SetValue(c, Part(ft, f.Name, c.transform, count, depth));
                }
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(et, 0));
                else if (et != null || (ft.IsClass && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null))
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
    }

    static object Part(Type type, string name, Transform parent, int count, int depth)
    {
        if (type == typeof(GameObject))
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
        return Make(type, name, parent, count, depth + 1);
    }

    static bool Makeable(Type t)
    {
        return t == typeof(GameObject) || t == typeof(LocalizationNode) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
    }

    /// <summary>Panels and managers stand once in a scene: fields of their types point at that one.</summary>
    static bool Shared(Type t)
    {
        for (Type b = t; b != null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition().Name.StartsWith("Singleton")) return true;
        return t.Name.StartsWith("GameUI") || t.Name.EndsWith("Manager") || t.Name == "GameControl" || t.Name == "GameData" || t.Name == "GameOption";
    }

    /// <summary>Points the fields of panel and manager types at the scene's instances; call last in a scene's build.</summary>
    static void ResolveShared()
    {
        foreach (var (owner, field) in shared)
            if (owner != null && field.GetValue(owner) == null)
                field.SetValue(owner, made.Find(m => m != null && field.FieldType.IsInstanceOfType(m)));
        shared.Clear();
        made.RemoveAll(m => m == null);
    }
}
