// The scenes and prefabs of the game, built in code as the scene files would hold them: what each script's fields
// need, named after the fields. Art and sound are placeholders (blank sprites, silent clips).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
    public static void Register()
    {
        // Project settings: the layer names.
        string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Enemy", "Player", "Construction", "Barricade", "Wall" };
        Array.Copy(layers, Engine.layerNames, layers.Length);
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Teste", Teste);
        Engine.RegisterScene("Farm", Farm);
        Engine.RegisterScene("Joystick", Joystick);
    }

    static int Layer(string name) { return LayerMask.NameToLayer(name); }
    static int Mask(params string[] names) { return LayerMask.GetMask(names); }

    static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A UI object (RectTransform), optionally inactive.</summary>
    static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, true);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static TMP_Text Label(string name, Transform parent, string text = "")
    {
        TMP_Text t = Ui(name, parent).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        i.sprite = Blank();
        return i;
    }

    /// <summary>A button; onClick stands for the listener set in the inspector.</summary>
    static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        Button b = Ui(name, parent, active).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static MultiLangText Lang(string text) { return new MultiLangText { texts = new List<string> { text } }; }
    static Sprite Blank() { return new Sprite { name = "blank" }; }
    static Texture2D BlankTexture() { return new Texture2D(1, 1) { name = "blank" }; }
    static AudioClip Silent(float seconds = 0.5f) { return AudioClip.Create("silent", (int)(seconds * 44100), 1, 44100, false); }
    static Material Mat(string name) { return new Material(name); }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default(Vector3))
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        c.center = center;
        return c;
    }

    static AudioSource Source(GameObject go, AudioClip clip = null)
    {
        AudioSource s = go.AddComponent<AudioSource>();
        s.clip = clip;
        return s;
    }

    /// <summary>Builds a prefab: its objects stay out of the scene and never run.</summary>
    static GameObject Prefab(string name, Action<GameObject> build)
    {
        bool was = Engine.prefabMode;
        Engine.prefabMode = true;
        try
        {
            var root = new GameObject(name);
            build(root);
            return root;
        }
        finally { Engine.prefabMode = was; }
    }
}
