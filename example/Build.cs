/*
 * Holds the helpers that every scene builder uses to create GameObjects, plus four static tables
 * that the builders fill and the host reads. Begin empties the tables, so each scene's Build calls
 * it before registering anything, and one scene's wiring replaces the previous one. Child, Text,
 * Panel and Overlay chain on a parent object. Set writes fields by reflection up the type
 * hierarchy and converts values for primitive fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// What a scene file would hold beside its objects: the fields set in the inspector, the layers,
/// and the UI wiring (buttons, scrollbars, panels and overlays) that the host reads and clicks.
/// </summary>
public static class Build
{
    /// <summary>
    /// Layer numbers. GameScene turns Action into the input's actionMask as 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int Action = 8;
    public const int Outline = 9;

    /// <summary>The scene's buttons: each calls one public method of the scripts.</summary>
    public static readonly Dictionary<string, System.Action> Buttons = new Dictionary<string, System.Action>();
    public static readonly Dictionary<string, UnityEngine.UI.Scrollbar> Scrollbars = new Dictionary<string, UnityEngine.UI.Scrollbar>();
    /// <summary>Panels opened through their animator's "Open".</summary>
    public static readonly List<Animator> Panels = new List<Animator>();
    /// <summary>Overlays shown by being active.</summary>
    public static readonly List<GameObject> Overlays = new List<GameObject>();

    public static void Begin()
    {
        Buttons.Clear();
        Scrollbars.Clear();
        Panels.Clear();
        Overlays.Clear();
    }

    public static GameObject Make(string name, Vector3 position, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.position = position;
        return go;
    }

    public static GameObject Child(this GameObject parent, string name, Vector3 localPosition = default, bool rect = false)
    {
        GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // The child takes the parent's layer, so, for example, a fish's mesh child also sits on
        // Action.
        go.layer = parent.layer;
        // The parent is set before localPosition, so the position is measured from the parent.
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    public static GameObject Hidden(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static BoxCollider Box(this GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static MeshRenderer Mesh(this GameObject parent, string name, Material material)
    {
        var mesh = parent.Child(name).AddComponent<MeshRenderer>();
        mesh.material = material;
        return mesh;
    }

    public static TextMeshProUGUI Text(this GameObject parent, string name, string text = null)
    {
        var tmp = parent.Child(name, rect: true).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    public static Animator Panel(this GameObject parent, string name)
    {
        var animator = parent.Child(name, rect: true).AddComponent<Animator>();
        Panels.Add(animator);
        return animator;
    }

    public static GameObject Overlay(this GameObject parent, string name)
    {
        // The overlay is hidden before it is registered, so every overlay made here starts
        // inactive.
        GameObject overlay = parent.Child(name, rect: true).Hidden();
        Overlays.Add(overlay);
        return overlay;
    }

    public static GameObject Prefab(this GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    public static AnimationCurve Curve() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    /// <summary>Sets a field as the inspector does, private serialized ones too.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        // Boxing lets Set work on a value type: the field is written into the boxed copy, which is
        // then unboxed and returned. For a struct, the change exists only in the returned value,
        // which is why callers chain the calls.
        object boxed = target;
        SetField(boxed, field, value);
        return (T)boxed;
    }

    static void SetField(object target, string field, object value)
    {
        // Walks from the runtime type up through its base types, looking only at each type's own
        // declarations. Private fields declared on a base class are found this way, and the most
        // derived declaration wins.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) continue;
            // Conversion happens only for primitive fields. For example, an int 5 passed for a
            // float field becomes 5f. Null and non-primitive types such as enums, LayerMask or
            // arrays are passed as they are.
            if (value != null && f.FieldType.IsPrimitive && value.GetType() != f.FieldType) value = Convert.ChangeType(value, f.FieldType);
            f.SetValue(target, value);
            return;
        }
        // Reached only when no type in the chain declares the field.
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }
}
