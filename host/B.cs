using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// What the Unity editor does for a scene or prefab: creates objects, adds components, sets their
/// serialized fields and wires buttons with persistent listeners.
/// </summary>
public static class B
{
    /// <summary>A new object under parent (a scene root when parent is null) with the given components.</summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent, false);
        }
        foreach (Type type in components) {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>A prefab root: kept out of the scene until the game instantiates it.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Go(name, null, components);
        EngineHost.MakePrefab(go);
        return go;
    }

    /// <summary>An object that starts inactive, as a disabled object in the editor.</summary>
    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Sets a field (public or private, declared on the type or a base type), as the inspector does.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType) {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null) {
                info.SetValue(info.IsStatic ? null : target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI label = Go(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static Image Img(string name, Transform parent, Sprite sprite = null)
    {
        Image image = Go(name, parent).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// <summary>A button whose onClick calls target's method (with an optional argument), as wired in the editor.</summary>
    public static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (target != null) {
            if (argument == null) {
                button.onClick.AddPersistentListener(target, method);
            } else {
                button.onClick.AddPersistentListener(target, method, argument);
            }
        }
        return button;
    }

    /// <summary>A toggle whose onValueChanged calls target's method with the new state.</summary>
    public static Toggle Tgl(string name, Transform parent, bool isOn, UnityEngine.Object target = null, string method = null)
    {
        Toggle toggle = Go(name, parent).AddComponent<Toggle>();
        toggle.isOn = isOn;
        if (target != null) {
            toggle.onValueChanged.AddPersistentListener(target, method);
        }
        return toggle;
    }
}
