// Scene-building helpers for the host: objects by slash path, components, persistent listeners.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
    static readonly System.Reflection.MethodInfo Get = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes);

    // Finds or makes the object at "A/B/C" under root (null: the scene's roots), with the given components.
    // Objects under a RectTransform, and UI components, get a RectTransform as in a Canvas.
    public static GameObject Make(GameObject root, string path, params Type[] components)
    {
        GameObject go = root;
        foreach (string part in path.Split('/'))
        {
            Transform next = go == null
                ? EngineHost.Objects.FirstOrDefault(o => o.transform.parent == null && o.name == part)?.transform
                : go.transform.Find(part);
            if (next == null)
            {
                var made = new GameObject(part);
                if (go != null)
                {
                    made.transform.SetParent(go.transform, false);
                    made.layer = go.layer;
                    if (go.GetComponent<RectTransform>() != null) made.AddComponent<RectTransform>();
                }
                next = made.transform;
            }
            go = next.gameObject;
        }
        foreach (Type type in components)
        {
            if (type.Namespace == "UnityEngine.UI" && go.GetComponent<RectTransform>() == null) go.AddComponent<RectTransform>();
            if (Get.MakeGenericMethod(type).Invoke(go, null) == null) go.AddComponent(type);
        }
        return go;
    }

    public static GameObject Make(string path, params Type[] components) { return Make(null, path, components); }

    public static T Add<T>(GameObject root, string path) where T : Component { return Make(root, path, typeof(T)).GetComponent<T>(); }
    public static T Add<T>(string path) where T : Component { return Add<T>(null, path); }

    // A prefab: a GameObject kept out of the scene (no lifecycle, not found by Find) and handed out by Resources.Load.
    public static GameObject Asset(string resourcePath, string name)
    {
        var root = EngineHost.MakeAsset(new GameObject(name));
        EngineHost.RegisterResource(resourcePath, root);
        return root;
    }

    public static void OnClick(string path, UnityAction call) { Add<Button>(path).onClick.AddPersistentListener(call); }

    public static void Hide(params string[] paths) { foreach (string p in paths) Make(p).SetActive(false); }

    // Text with a starting value, as a scene's label would hold.
    public static Text Label(GameObject root, string path, string text = "")
    {
        var t = Add<Text>(root, path);
        t.text = text;
        return t;
    }
}
