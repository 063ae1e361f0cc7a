/*
 * Drives the Farm scene with typed host commands (key presses, mouse clicks, waits, direct method
 * calls) and then reads the scene objects to check the field, inventory, shop, clock and camera.
 * Each test starts a fresh Game, which resets the engine and seeds the random generator, then lets
 * three seconds of game time pass before acting. Clicks are projected from world points through
 * the main camera as it stands at that moment. Tiles are picked by the kind of placeable they
 * hold, with -1 meaning an empty tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Farm scene: field, inventory, shop, calendar and growth, camera.</summary>
public class FarmTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own Game and starts from
    /// the same scene.
    /// </summary>
    readonly Game game = new Game("Farm");
    /// <summary>
    /// Looked up on each use with FindObjectOfType, so these follow the live scene.
    /// </summary>
    static Tiles Field => Game.Find<Tiles>();
    static Inventario Inv => Game.Find<Inventario>();
    static Loja Shop => Game.Find<Loja>();

    public FarmTests() { game.Run("wait 3"); } // the field is laid one tile a frame, then the cliffs

    /// <summary>Clicks the screen point that sees a world point, from where the camera is now.</summary>
    void Click(Vector3 p)
    {
        // Projects into camera space for a 60-degree vertical view (tan 30°) at 16:9 on a
        // 1920x1080 screen; a point straight ahead (x = y = 0) lands at 960 540, and one at x =
        // z·tan·16/9 lands at the right edge, 1920. The point must lie in front of the camera (z >
        // 0).
        Vector3 l = Camera.main.transform.InverseTransformPoint(p);
        double tan = Math.Tan(Math.PI / 6);
        // Invariant formatting keeps a decimal point in the numbers whatever the machine's culture
        // is.
        string at = FormattableString.Invariant($"{(l.x / l.z / (tan * 16 / 9) + 1) * 960} {(l.y / l.z / tan + 1) * 540}");
        game.Run($"mouse {at} down", "wait 0.05", $"mouse {at} up", "wait 0.05");
    }

    void Key(int n) { game.Run($"press Alpha{n}", "wait 0.05", $"release Alpha{n}"); }
    /// <summary>
    /// Returns -1 for an empty tile; an object with no Placeble would throw here.
    /// </summary>
    static int Kind(GameObject o) => o == null ? -1 : o.GetComponent<Placeble>().index;
    /// <summary>
    /// First throws when no tile in rows below 3 matches, which fails the test at once.
    /// </summary>
    static Tile First(int kind) => Field.tiles.First(t => t.tilePosition.y < 3 && Kind(t.tileObject) == kind);
    /// <summary>
    /// A tile's x and y give the world x and z, and the click lands just above the ground.
    /// </summary>
    void ClickTile(Tile t) { Click(new Vector3(t.tilePosition.x, 0.1f, t.tilePosition.y)); }
    static GameObject Named(string name) => Engine.Objects.First(o => o.name == name);
    static string Text(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>Slot i shows item i's preview, and the slots past the list are empty.</summary>
    static void Shows(List<GameObject> items, List<UnityEngine.UI.RawImage> slots) =>
        Assert.Equal(items.Select(i => i.GetComponent<Item>().preview).Concat(Enumerable.Repeat<Texture>(null, slots.Count - items.Count)), slots.Select(s => s.texture));

    [Fact]
    public void Field_FillsAndToolsClearSeedsPlantAndGrownCarrotIsHarvested()
    {
        Assert.Equal(49, Field.tiles.Count);
        var cliffs = Engine.Objects.Where(o => o.name == "cliff(Clone)").ToList();
        Assert.NotEmpty(cliffs);
        // The cliffs ring the field as a square: the larger of |x| and |z| is 5 for every one.
        Assert.All(cliffs, c => Assert.Equal(5, Mathf.Max(Mathf.Abs(c.transform.position.x), Mathf.Abs(c.transform.position.z))));
        Tile grass = First(0);
        Key(1);
        ClickTile(grass);
        Assert.True(grass.tileObject == null);
        Key(4);
        ClickTile(grass);
        Assert.NotNull(grass.tileObject.GetComponent<Planta>());
        // The carrot is grown 2.6 s after planting (see the calendar test), and the click before
        // this wait already used 0.1 s of that.
        game.Run("wait 2.5");
        ClickTile(grass);
        Assert.True(grass.tileObject == null);
        Assert.Equal(2, Inv.itens.Count(i => i.name == "cenoura")); // one picked up at the start, one harvested
    }

    [Fact]
    public void Field_ClicksNeedTheMatchingToolAGrownCarrotAndHitBedAndShop()
    {
        Tile grass = First(0), empty = First(-1);
        Key(2); // pickaxe on grass
        ClickTile(grass);
        Assert.Equal(0, Kind(grass.tileObject));
        Key(4); // seeds plant only where nothing stands
        ClickTile(grass);
        Assert.Equal(0, Kind(grass.tileObject));
        ClickTile(empty);
        ClickTile(empty); // not grown yet: stays
        Assert.Equal(4, Kind(empty.tileObject));
        Assert.Equal(5, Inv.itens.Count); // nothing harvested
        Click(new Vector3(-4.5f, 1, 0)); // the bed
        // The clock read 00:02 at the start, so clicking the bed moves it on to the next morning.
        Assert.StartsWith("08:", Text("horaUI"));
        Assert.False(Shop.lojaPanel.activeSelf);
        Click(new Vector3(4.5f, 1, 0)); // the shop stall
        Assert.True(Shop.lojaPanel.activeSelf);
    }

    [Fact]
    public void Inventory_KeysFillTheHandCollectablesJoinMoneyShown()
    {
        Key(2);
        Assert.Equal("picareta", Inv.selectectItem.name);
        Assert.Equal("picareta(Clone)", Inv.handEmpty.transform.GetChild(0).name);
        Key(0); // slot 10 is empty
        Assert.Null(Inv.selectectItem);
        Assert.Equal(0, Inv.handEmpty.transform.childCount);
        Assert.Equal("cenoura", Inv.itens[4].name);
        Assert.Same(Inv.cenoura.GetComponent<Item>().preview, Inv.itensUI[4].texture);
        // Picked up once, by the player: the collectable is gone.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "cenoura");
        // The "ui" command prints the UI texts, and the money starts at 100.
        Assert.Contains("dinheiroUI: \"100\"", game.Run("ui"));
    }

    [Fact]
    public void Shop_OpensSellsAndBuysOnlyWithTheMoney()
    {
        // Money trace: 100, then a failed 150 buy leaves it at 100, selling the sickle gives 150,
        // and buying the seeds leaves 0.
        GameObject foice = Inv.itens[0], sementes = Shop.itensCompra[0];
        int itens = Inv.itens.Count;
        game.Run("call Loja.AbrirLoja");
        Assert.True(Shop.lojaPanel.activeSelf);
        Assert.Same(foice.GetComponent<Item>().preview, Shop.itensUIVenda[0].texture);
        Assert.NotNull(Shop.itensUICompra[0].texture);
        game.Run("call Loja.ComprarItem 0"); // the seeds cost 150 of the 100
        Assert.Equal(100, Inv.dinheiro);
        Assert.Single(Shop.itensCompra);
        Assert.Equal(itens, Inv.itens.Count);
        game.Run("call Loja.VenderItem 0");
        Assert.Equal(150, Inv.dinheiro);
        Assert.DoesNotContain(foice, Inv.itens);
        // The sold item joins the shop's buy list after the seeds.
        Assert.Same(foice, Shop.itensCompra[1]);
        Shows(Inv.itens, Shop.itensUIVenda); // the rows shift down over the sold item
        Shows(Inv.itens, Inv.itensUI);
        game.Run("call Loja.ComprarItem 0");
        Assert.Equal(0, Inv.dinheiro);
        Assert.Equal(sementes, Inv.itens.Last()); // a second copy of the starting seeds
        // A bought item leaves the buy list, so only the sickle remains.
        Assert.Equal(new[] { foice }, Shop.itensCompra);
        Shows(Shop.itensCompra, Shop.itensUICompra);
        Shows(Inv.itens, Shop.itensUIVenda);
        Shows(Inv.itens, Inv.itensUI);
        game.Run("call Loja.FecharLoja");
        Assert.False(Shop.lojaPanel.activeSelf);
    }

    [Fact]
    public void Calendar_ClockRunsAndCarrotGrowsThroughItsStages()
    {
        // Three seconds at 48x is 144 game seconds, that is 2 min 24 s, shown as hours and
        // minutes.
        Assert.Equal("00:02", Text("horaUI")); // 48 game seconds a second
        Assert.Equal("1", Text("diaUI"));
        Tile tile = First(-1);
        Key(4);
        ClickTile(tile);
        Planta p = tile.tileObject.GetComponent<Planta>();
        // One digit per stage, "1" where that stage's object is active.
        string Stage() => string.Concat(new[] { p.fase1, p.fase2, p.fase3, p.fase4 }.Select(f => f.activeSelf ? "1" : "0"));
        Assert.Equal("1000", Stage());
        game.Run("wait 1");
        Assert.Equal("0100", Stage());
        game.Run("wait 0.8");
        Assert.Equal("0010", Stage());
        Assert.False(p.crescida);
        game.Run("wait 0.8");
        Assert.Equal("0001", Stage());
        Assert.True(p.crescida);
        // 3 + 0.05 (key) + 0.1 (click) + 2.6 (waits) = 5.75 s, times 48, is 276 s, which is 4 min
        // 36 s and shows as 00:04.
        Assert.Equal("00:04", Text("horaUI"));
    }

    [Fact]
    public void Camera_ArrowsMoveItAndItKeepsLookingAtThePlayer()
    {
        Transform cam = Camera.main.transform, player = Named("player").transform;
        Vector3 start = cam.position;
        game.Run("press RightArrow", "wait 1", "release RightArrow", "press UpArrow", "wait 1", "release UpArrow");
        Assert.True(cam.position.x > start.x + 0.5f); // it turns as it goes: an arc round the player
        Assert.True(cam.position.y > start.y + 0.3f); // its own up, tilted
        // A dot product above 0.999 keeps the angle between the view and the player under about
        // 2.6 degrees.
        Assert.True(Vector3.Dot(cam.forward, (player.position - cam.position).normalized) > 0.999f);
    }
}
