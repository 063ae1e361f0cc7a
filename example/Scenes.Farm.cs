// The Farm prototype (field, inventory, shop, calendar, camera) and the on-screen joysticks scene.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Farm()
    {
        // Tools and seeds (Item.index as Tiles and Placeble read it: 0 scythe, 1 pickaxe, 2 axe, 3 carrot seeds) and the harvested carrot.
        GameObject foice = FarmItem("foice", 0, 50), picareta = FarmItem("picareta", 1, 50), machado = FarmItem("machado", 2, 50);
        GameObject sementes = FarmItem("sementes", 3, 20), cenoura = FarmItem("cenoura", 4, 30);

        GameObject player = Obj("player", null, new Vector3(0, 0.5f, -4.5f));
        player.AddComponent<Rigidbody>();
        Box(player, Vector3.one);

        GameObject cam = Obj("Main Camera", null, new Vector3(0, 10, -10));
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>().player = player.transform;

        Transform canvas = Ui("Canvas").transform;
        Calendario calendario = Obj("Calendario").AddComponent<Calendario>();
        calendario.horaUI = FarmText("horaUI", canvas);
        calendario.diaUI = FarmText("diaUI", canvas);

        // The starting tools sit in the list with their slots shown; ItemToadd (the seeds) joins them at Start.
        Inventario inventario = Obj("Inventario").AddComponent<Inventario>();
        inventario.itensUI = FarmSlots("itensUI", canvas);
        inventario.itens = new List<GameObject> { foice, picareta, machado };
        for (int i = 0; i < inventario.itens.Count; i++) inventario.itensUI[i].texture = inventario.itens[i].GetComponent<Item>().preview;
        inventario.ItemToadd = sementes;
        inventario.cenoura = cenoura;
        inventario.handEmpty = Obj("handEmpty", player.transform, new Vector3(0.5f, 0, 0));
        inventario.dinheiroUI = FarmText("dinheiroUI", canvas);

        Loja loja = Obj("Loja").AddComponent<Loja>();
        loja.inventario = inventario;
        loja.lojaPanel = Ui("lojaPanel", canvas, false);
        loja.itensUIVenda = FarmSlots("itensUIVenda", loja.lojaPanel.transform);
        loja.itensUICompra = FarmSlots("itensUICompra", loja.lojaPanel.transform);
        loja.itensCompra = new List<GameObject> { sementes };

        // Outside the grid, so a click on them finds no tile: the shop stall opens the shop, the bed sleeps.
        GameObject shop = Obj("loja", null, new Vector3(4.5f, 0.5f, 0));
        shop.AddComponent<Placeble>().index = 5;
        Box(shop, Vector3.one);
        GameObject bed = Obj("Cama", null, new Vector3(-4.5f, 0.5f, 0));
        bed.AddComponent<Cama>().calendario = calendario;
        Box(bed, Vector3.one);

        // A carrot lying by the player: its trigger touches the player's collider.
        GameObject drop = Obj("cenoura", null, new Vector3(0.7f, 0.5f, -4.5f));
        Item collectable = drop.AddComponent<Item>();
        collectable.index = 4;
        collectable.colectable = true;
        collectable.prefab = cenoura;
        collectable.inventario = inventario;
        Box(drop, new Vector3(0.5f, 0.5f, 0.5f), true);

        GameObject ground = Obj("groundPlane");
        Box(ground, new Vector3(10, 0.1f, 10), false, new Vector3(0, -0.05f, 0));

        Tiles tiles = Obj("Tiles").AddComponent<Tiles>();
        tiles.inventario = inventario;
        tiles.tilesNumber = new Vector2(6, 6);
        tiles.tileSize = 1;
        tiles.groundSafezoneSize = 2;
        tiles.mainCamera = camera;
        tiles.groundPlane = ground;
        tiles.arvore = FarmPlaced("arvore", 2, 1);
        tiles.pedra = FarmPlaced("pedra", 1, 0.6f);
        tiles.grama = FarmPlaced("grama", 0, 0.2f);
        tiles.cliff = Prefab("cliff", go => { });
        tiles.cenoura = Prefab("cenoura", go =>
        {
            go.AddComponent<Placeble>().index = 4;
            Planta planta = go.AddComponent<Planta>();
            planta.fase1 = Obj("fase1", go.transform);
            planta.fase2 = Obj("fase2", go.transform);
            planta.fase3 = Obj("fase3", go.transform);
            planta.fase4 = Obj("fase4", go.transform);
            planta.fase2.SetActive(false);
            planta.fase3.SetActive(false);
            planta.fase4.SetActive(false);
            planta.horasPraFase2 = 0.01f;
            planta.horasPraFase3 = 0.02f;
            planta.horasPraFase4 = 0.03f;
        });
    }

    static GameObject FarmItem(string name, int index, int preco)
    {
        return Prefab(name, go =>
        {
            Item item = go.AddComponent<Item>();
            item.index = index;
            item.preco = preco;
            item.preview = BlankTexture();
        });
    }

    /// <summary>A field object (Placeble index as Interagir reads it) with a box the click ray hits.</summary>
    static GameObject FarmPlaced(string name, int index, float height)
    {
        return Prefab(name, go =>
        {
            go.AddComponent<Placeble>().index = index;
            Box(go, new Vector3(0.8f, height, 0.8f), false, new Vector3(0, height / 2, 0));
        });
    }

    static Text FarmText(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static List<RawImage> FarmSlots(string name, Transform parent)
    {
        Transform row = Ui(name, parent).transform;
        var slots = new List<RawImage>();
        for (int i = 0; i < 10; i++) slots.Add(Ui(i.ToString(), row).AddComponent<RawImage>());
        return slots;
    }

    static void Joystick()
    {
        Transform canvas = Ui("Canvas").transform;
        VariableJoystick variable = JoyStick<VariableJoystick>(canvas, new Vector2(200, 200));
        JoyStick<FixedJoystick>(canvas, new Vector2(1720, 200));
        JoyStick<FloatingJoystick>(canvas, new Vector2(480, 540));
        JoyStick<DynamicJoystick>(canvas, new Vector2(1440, 540));

        GameObject body = Obj("Player");
        JoystickPlayerExample example = body.AddComponent<JoystickPlayerExample>();
        example.speed = 10;
        example.variableJoystick = variable;
        example.rb = body.AddComponent<Rigidbody>();
    }

    /// <summary>A joystick with its background (200x200 at the given screen point) and handle, set in its private fields.</summary>
    static T JoyStick<T>(Transform canvas, Vector2 at) where T : Joystick
    {
        GameObject go = Ui(typeof(T).Name, canvas);
        var background = (RectTransform)Ui("Background", go.transform).transform;
        background.sizeDelta = new Vector2(200, 200);
        background.anchoredPosition = at;
        var handle = (RectTransform)Ui("Handle", background).transform;
        T stick = go.AddComponent<T>();
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(Joystick).GetField("background", flags).SetValue(stick, background);
        typeof(Joystick).GetField("handle", flags).SetValue(stick, handle);
        return stick;
    }
}
