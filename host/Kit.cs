// Example start that does Unity's part (builds the scenes in code; art is blank): helpers that make plain objects.
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small builders for scene objects, UI elements and prefab assets.</summary>
public static class Kit
{
    /// <summary>Unloads everything, puts the device input back at rest and opens the load window.</summary>
    public static void Begin()
    {
        EngineLoop.Reset();
        Input.gyro.attitude = Quaternion.identity;
        Input.mousePosition = Vector3.zero;
        EngineLoop.BeginLoad();
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        return Place(new GameObject(name), parent, x, y, z);
    }

    /// <summary>A UI element: an object whose transform is a RectTransform.</summary>
    public static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, x, y, 0);
    }

    static GameObject Place(GameObject go, Transform parent, float x, float y, float z)
    {
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Ui<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component, new()
    {
        return Ui(name, parent, x, y).AddComponent<T>();
    }

    public static Image Img(string name, Transform parent, float x = 0, float y = 0) { return Ui<Image>(name, parent, x, y); }

    public static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        Text t = Ui<Text>(name, parent, x, y);
        t.text = text;
        return t;
    }

    /// <summary>A button with its image, as Unity's UI button.</summary>
    public static Button Btn(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Ui(name, parent, x, y);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    public static InputField Field(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Ui(name, parent, x, y);
        go.AddComponent<Image>();
        return go.AddComponent<InputField>();
    }

    /// <summary>A group holding n images named prefix1..prefixN, dx apart.</summary>
    public static Transform Group(string name, Transform parent, string prefix, int n, float dx = 100)
    {
        Transform g = Ui(name, parent).transform;
        for (int i = 0; i < n; i++) Img(prefix + (i + 1), g, (i - (n - 1) / 2f) * dx);
        return g;
    }

    /// <summary>A page's Logic and View on one object, the Logic's view field set as the inspector would.</summary>
    public static V View<L, V>(GameObject page) where L : Component, new() where V : Component, new()
    {
        L logic = page.AddComponent<L>();
        V view = page.AddComponent<V>();
        typeof(L).GetField("view").SetValue(logic, view);
        return view;
    }

    public static GameObject Asset(GameObject go)
    {
        EngineLoop.MakeAsset(go);
        return go;
    }

    public static Material Mat(string name, float r, float g, float b)
    {
        return new Material { name = name, color = new Color(r, g, b) };
    }

    public static Color Clear { get { return new Color(1, 1, 1, 0); } }

    public static void Camera()
    {
        GameObject cam = Obj("Camera", null, 0, 30, 0);
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.AddComponent<UnityEngine.Camera>();
    }
}
