// The scenes and prefabs of the game, built in code as the scene files would hold them: what each script's fields
// need, named after the fields. Art and sound are placeholders (blank sprites, silent clips).
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.VFX;

public static class Scenes
{
    public static void Register()
    {
        // Project settings: the layer names.
        string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Enemy", "Player", "Construction", "Barricade", "Wall" };
        // The names are copied from index 0, so a name's position is its layer number: Ground is
        // 8, Enemy 9, Player 10, Construction 11, Barricade 12 and Wall 13. Empty entries are
        // unnamed layers. Layer and Mask below look these names up, so this copy must happen
        // before any scene is built.
        Array.Copy(layers, Engine.layerNames, layers.Length);
        // The scenes, in build order (Menu is build index 0).
        Engine.RegisterScene("Menu", Menu);
        // Loading is the scene that the SceneLoader objects in Menu and Teste name as their
        // loadScreenName.
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Teste", Teste);
        Engine.RegisterScene("Farm", Farm);
        Engine.RegisterScene("Joystick", Joystick);
    }

    /// <summary>
    /// Layer gives a layer's number, and Mask sets one bit per named layer. Mask("Wall", "Ground")
    /// is (1 &lt;&lt; 13) | (1 &lt;&lt; 8) = 8448, and Mask("Enemy") is 512.
    /// </summary>
    static int Layer(string name) { return LayerMask.NameToLayer(name); }
    static int Mask(params string[] names) { return LayerMask.GetMask(names); }

    static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // SetParent with false keeps local values, so the position given is always relative to the
        // parent, or a world position when there is no parent.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A UI object (RectTransform), optionally inactive.</summary>
    static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name, true);
        if (parent != null) go.transform.SetParent(parent, false);
        // Deactivating a window after it is parented hides its whole subtree, while the children
        // built under it keep their own active flags.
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
        // Every image gets its own new blank sprite, so no two images share a sprite object.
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
    /// <summary>
    /// The sample count is seconds times 44100, truncated: 0.5 s gives 22050 mono samples at 44100
    /// Hz, and 0.2 s gives 8820.
    /// </summary>
    static AudioClip Silent(float seconds = 0.5f) { return AudioClip.Create("silent", (int)(seconds * 44100), 1, 44100, false); }
    static Material Mat(string name) { return new Material(name); }

    /// <summary>
    /// The center is in local space. Throughout this file a center at half the height puts the
    /// box's bottom on the object's origin: size (1, 2, 1) with center y 1 spans y 0 to 2.
    /// </summary>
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
        // The previous mode is saved and restored in finally. Nested prefabs, such as an Effect
        // built inside a BulletPrefab, therefore return to true rather than false, and an
        // exception inside build still leaves the mode as it was.
        bool was = Engine.prefabMode;
        Engine.prefabMode = true;
        try
        {
            var root = new GameObject(name);
            // Everything build creates, children included, is made while prefab mode is on.
            build(root);
            return root;
        }
        finally { Engine.prefabMode = was; }
    }

    // Project assets, shared by every scene as Unity's assets are: built once.
    static List<Arma> weapons;
    /// <summary>
    /// Null until first built; after that every call in every scene returns the same list and the
    /// same prefabs.
    /// </summary>
    static List<Construcao> constructions;
    /// <summary>
    /// bala is the ordinary bullet and muzzleFlash the flash prefab. The first Weapon call creates
    /// both, and all weapons and the turret then share them.
    /// </summary>
    static GameObject bala, muzzleFlash;

    /// <summary>The game's weapons: a handgun, a shotgun with pellets, a burst rifle and an explosive launcher.</summary>
    public static List<Arma> Weapons()
    {
        // Cached, so the Arma assets are created only once and every later scene sees the same
        // objects.
        if (weapons != null) return weapons;
        // Each weapon's index equals its position in this list, and Inventory uses that index to
        // pick its price and slot.
        weapons = new List<Arma>
        {
            Weapon(0, "Pistola", 25, 300),
            Weapon(1, "Escopeta", 20, 60),
            Weapon(2, "Fuzil", 30, 600),
            Weapon(3, "Lança-granadas", 80, 40),
        };
        weapons[0].handgun = true;
        weapons[1].pellets = 8;
        weapons[1].pelletsCone = 0.1f;
        weapons[2].burstFire = true;
        weapons[2].burstRate = 60;
        // Only the launcher replaces the shared bullet, with an explosive one, and it slows the
        // bullet from the default 60 to 30.
        weapons[3].bulletPrefab = BulletPrefab("Granada", true);
        weapons[3].bulletVelocity = 30;
        weapons[3].visibleAmmo = true;
        return weapons;
    }

    static Arma Weapon(int index, string nome, float damage, float fireRate)
    {
        Arma a = ScriptableObject.CreateInstance<Arma>();
        a.name = nome;
        a.index = index;
        a.nome = Lang(nome);
        a.descricao = Lang("Descrição de " + nome);
        a.Damage = damage;
        a.fireRate = fireRate;
        a.uiImage = Blank();
        a.storeImage = Blank();
        a.trdView = Prefab(nome + " 3D", go => { });
        a.meshPrefab = WeaponMesh(nome);
        // bala ?? builds the shared bullet during the first Weapon call only; every later weapon
        // reuses it.
        a.bulletPrefab = bala = bala ?? BulletPrefab("Bala", false);
        a.bulletVelocity = 60;
        a.shootSounds = new List<AudioClip> { Silent(0.2f) };
        a.cockSound = Silent(0.2f);
        a.muzzleFlash = muzzleFlash = muzzleFlash ?? Prefab("muzzleFlash", go => { });
        return a;
    }

    /// <summary>The gun in the hand: where bullets leave, where the hand holds it, the visible round.</summary>
    static GameObject WeaponMesh(string nome)
    {
        // The nozzle sits 0.4 and the ammo 0.3 along local z, and the trigger stays at the origin.
        return Prefab(nome, go =>
        {
            var w = go.AddComponent<WeaponNozzleReference>();
            w.nozzle = Obj("nozzle", go.transform, new Vector3(0, 0, 0.4f)).transform;
            w.trigger = Obj("trigger", go.transform).transform;
            w.ammo = Obj("ammo", go.transform, new Vector3(0, 0, 0.3f)).transform;
        });
    }

    /// <summary>A bullet: a root (the sweep's start) and a moving child with Bullet and its Rigidbody.</summary>
    static GameObject BulletPrefab(string name, bool explosive)
    {
        return Prefab(name, root =>
        {
            GameObject go = Obj("bullet", root.transform);
            go.AddComponent<Rigidbody>();
            Box(go, Vector3.one * 0.1f);
            Bullet b = go.AddComponent<Bullet>();
            // hitTargets is the Enemy bit, 512; hitOnlyThis is Wall and Ground together, 8448.
            b.hitTargets = Mask("Enemy");
            b.hitOnlyThis = Mask("Wall", "Ground");
            b.particleSmoke = Effect("particleSmoke");
            b.particleBlood = Effect("particleBlood");
            // Plain bullets return here with all explosion fields left unset.
            if (!explosive) return;
            b.explosive = true;
            b.explosionDamage = 100;
            b.explosionReach = 4;
            // The blast trigger is an 8-unit cube, twice the explosionReach of 4, and it starts
            // disabled.
            b.explosionCollider = Box(Obj("explosionCollider", go.transform), Vector3.one * 8, true);
            b.explosionCollider.enabled = false;
            b.particleExplosion = Effect("particleExplosion");
            b.explosionClips = new List<AudioClip> { Silent(1) };
            b.empty = Prefab("empty", e => { });
            // The audio source prefab is itself built through Prefab, so the nested build restores
            // prefab mode to true on return.
            b.audioSourcePrefabe = Prefab("audioSource", s => Source(s));
        });
    }

    /// <summary>A placeholder effect that plays its VisualEffect when it appears.</summary>
    static GameObject Effect(string name)
    {
        return Prefab(name, go =>
        {
            GameObject particle = Obj("particle", go.transform);
            // The particle child starts inactive, and PlayParticle is given the VisualEffect on
            // that child.
            particle.SetActive(false);
            go.AddComponent<PlayParticle>().particle = particle.AddComponent<VisualEffect>();
        });
    }

    /// <summary>The saved inventory (kept across scenes): two weapons and three constructions owned and equipped.</summary>
    static Inv.Inventory Inventory()
    {
        var inventory = Obj("Inventory").AddComponent<Inv.Inventory>();
        // Prices are indexed by each asset's index: Pistola 0, Escopeta 500, Fuzil 1500,
        // Lança-granadas 3000. Only Torreta, at index 3, has a construction price (2000). Each
        // array needs one entry per asset, or the lookup below throws.
        int[] weaponPrices = { 0, 500, 1500, 3000 };
        int[] constructionPrices = { 0, 0, 0, 2000 };
        foreach (Arma arma in Weapons())
        {
            var item = new Inv.ArmasItem { arma = arma, price = weaponPrices[arma.index] };
            // Indexes 0 and 1, Pistola and Escopeta, go equipped into slots 1 and 2; the other
            // weapons keep the item's default status.
            if (arma.index < 2) { item.status = Inv.Inventory.ItemStatus.equiped; item.equipedSlot = arma.index + 1; }
            inventory.armas.Add(item);
        }
        foreach (Construcao construcao in Constructions())
        {
            var item = new Inv.ConstructionItem { construcao = construcao, price = constructionPrices[construcao.index] };
            // The first three defences fill construction slots 1 to 3; Torreta keeps the default
            // status.
            if (construcao.index < 3) { item.status = Inv.Inventory.ItemStatus.equiped; item.equipedSlot = construcao.index + 1; }
            inventory.construcoes.Add(item);
        }
        return inventory;
    }

    /// <summary>The four defences: barbed wire, bear trap, mine and turret.</summary>
    public static List<Construcao> Constructions()
    {
        // Cached like Weapons, so the defence prefabs are built once and shared by every scene.
        if (constructions != null) return constructions;
        constructions = new List<Construcao>
        {
            Construction(0, "Arame farpado", 100),
            Construction(1, "Armadilha", 150),
            Construction(2, "Mina", 200),
            Construction(3, "Torreta", 400),
        };
        // Each prefab is attached after the list exists. Defence has already added the mesh, the
        // trigger and ConstrucaoInstance before the lambda runs.
        constructions[0].prefab = Defence("Arame farpado", false, go =>
        {
            BarbedWire w = go.AddComponent<BarbedWire>();
            w.zombies = Mask("Enemy");
            w.dano = 10;
            w.playerDano = 5;
        });
        constructions[1].prefab = Defence("Armadilha", false, go =>
        {
            BearTrap t = go.AddComponent<BearTrap>();
            t.open = true;
            t.animator = go.AddComponent<Animator>();
            t.dano = 50;
            t.danoPlayer = 20;
            t.timeToClose = 2;
            t.source = Source(go, Silent());
            t.duration = 3;
        });
        constructions[2].prefab = Defence("Mina", false, go =>
        {
            Mina m = go.AddComponent<Mina>();
            m.dano = 100;
            m.danoPlayer = 50;
            // The blast trigger is 6 by 2 by 6 with its bottom at ground level, and it starts off.
            m.explosiontrigger = Box(go, new Vector3(6, 2, 6), true, new Vector3(0, 1, 0));
            m.explosiontrigger.enabled = false;
            m.explosionSource = Source(go, Silent(1));
            // These GetComponent calls find the MeshRenderer and ConstrucaoInstance that Defence
            // added before calling build. They would return null if build ran before those
            // additions.
            m.explosionMesh = go.GetComponent<MeshRenderer>();
            GameObject particle = Obj("particle", go.transform);
            particle.SetActive(false);
            m.particle = particle.AddComponent<VisualEffect>();
            m.instance = go.GetComponent<ConstrucaoInstance>();
        });
        constructions[3].prefab = Defence("Torreta", true, go =>
        {
            // The sight trigger is kept off the Construction layer, so only the body counts as the construction.
            GameObject torreta = Obj("torreta", go.transform);
            // Ignore Raycast is layer 2. The turret script, its trigger and its aiming parts all
            // live on this child.
            torreta.layer = Layer("Ignore Raycast");
            Turret t = torreta.AddComponent<Turret>();
            t.smart = true;
            // bala exists only after Weapons has run. Inventory calls Weapons before
            // Constructions, and Teste builds the player, whose Armas calls Weapons, before asking
            // for Constructions, so it is set by this point.
            t.bulletPrefab = bala;
            t.fireRate = 300;
            t.Damage = 25;
            t.bulletVelocity = 60;
            t.burstRate = 60;
            t.shootSounds = new List<AudioClip> { Silent(0.2f) };
            t.muzzleFlash = muzzleFlash;
            t.gunSource = Source(torreta);
            t.instance = go.GetComponent<ConstrucaoInstance>();
            // The sight trigger is 16 by 2 by 16, reaching 8 units out each way from the turret's
            // center.
            t.colliderT = Box(torreta, new Vector3(16, 2, 16), true, new Vector3(0, 1, 0));
            t.bussola = Obj("bussola", torreta.transform).transform;
            t.gimbal = Obj("gimbal", torreta.transform).transform;
            // The nozzle is a child of the gimbal, so it moves with the gimbal.
            t.nozzle = Obj("nozzle", t.gimbal, new Vector3(0, 1, 0.6f)).transform;
            // Fired bullets get a parent on the root, outside the turret child and its aiming
            // transforms.
            t.bulletParent = Obj("bulletParent", go.transform).transform;
        });
        return constructions;
    }

    static Construcao Construction(int index, string nome, int custo)
    {
        Construcao c = ScriptableObject.CreateInstance<Construcao>();
        c.name = nome;
        c.index = index;
        c.nome = Lang(nome);
        c.descricao = Lang("Descrição de " + nome);
        c.custo = custo;
        c.uiImage = Blank();
        c.storeImage = Blank();
        c.construcaoClip = Silent();
        return c;
    }

    /// <summary>A defence on the Construction layer: its mesh, its trigger (solid once built if hasCollision), ConstrucaoInstance.</summary>
    static GameObject Defence(string name, bool hasCollision, System.Action<GameObject> build)
    {
        return Prefab(name, go =>
        {
            // Layer 11, the bit that Mask("Construction") selects.
            go.layer = Layer("Construction");
            go.AddComponent<MeshRenderer>().material = Mat(name);
            // The body trigger is 1.5 by 1 by 1.5, standing on the origin.
            Box(go, new Vector3(1.5f, 1, 1.5f), true, new Vector3(0, 0.5f, 0));
            go.AddComponent<ConstrucaoInstance>().hasCollision = hasCollision;
            // build runs last, so it can read every component added above.
            build(go);
        });
    }

    /// <summary>The main menu: loader, ads, store, the saved inventory and MenuUi with its windows.</summary>
    static void Menu()
    {
        // loadScreenName must match the Loading scene registered in Register.
        Obj("SceneLoader").AddComponent<SceneLoader>().loadScreenName = "Loading";
        Obj("AdManager").AddComponent<AdManager>();
        Obj("IAPManager").AddComponent<IAPManager>();
        // Built here so the store has items and equipped slots; Teste builds its own only when
        // Inv.Inventory.instance is null.
        Inventory();

        GameObject canvas = Ui("Canvas");
        Transform c = canvas.transform;
        MenuUi m = canvas.AddComponent<MenuUi>();
        m.mixer = new AudioMixer("music", "effects");
        m.buyText = Lang("Comprar");
        m.equipText = Lang("Equipar");
        m.unequipText = Lang("Desequipar");
        m.dmgText = Lang("Dano");
        m.fireRateText = Lang("Cadência");
        m.jogarTexto = Lang("Jogar");
        m.confirmarTexto = Lang("Confirmar");
        m.levelTexts = new[] { Lang("Fase 1"), Lang("Fase 2") };
        // Two store-row prefabs, one for weapons and one for constructions, with the same layout.
        m.armaUiPrefab = StoreRow("armaUi");
        m.constructUiPrefab = StoreRow("constructUi");
        m.coins = Label("coins", c);
        m.gun3dSlot1 = Obj("gun3dSlot1").transform;
        m.gun3dSlot2 = Obj("gun3dSlot2").transform;

        // Main menu. Jogar is also the match setup's confirm button.
        m.botaoJogar = Btn("Jogar", c, m.Jogar);
        // The label under the Jogar button is kept in jogarButtonText, apart from the button, in
        // the menu's fields.
        m.jogarButtonText = Label("jogarButtonText", m.botaoJogar.transform, "Jogar");
        Btn("Armas", c, m.Armas);
        Btn("Construcoes", c, m.Construcoes);
        Btn("Opcoes", c, m.Opcoes);
        Btn("QuitGame", c, m.QuitGame);
        Btn("buyRemoveAds", c, m.buyRemoveAds);
        Btn("buy10kcoins", c, m.buy10kcoins);
        Btn("buy25kcoins", c, m.buy25kcoins);
        Btn("buy100kcoins", c, m.buy100kcoins);

        // Match setup; MenuUi.Start wires the level and delay buttons.
        m.matchConfigWindow = Ui("matchConfigWindow", c, false);
        Transform s = m.matchConfigWindow.transform;
        m.levelSelectionText = Label("levelSelectionText", s, "Fase 1");
        m.levelSelectorMinus = Btn("levelSelectorMinus", s);
        // The level display starts at "Fase 1" with the minus button non-interactable and the
        // locked notice hidden.
        m.levelSelectorMinus.interactable = false;
        m.levelSelectorPlus = Btn("levelSelectorPlus", s);
        m.levelLockedText = Label("levelLockedText", s, "Fase bloqueada").gameObject;
        m.levelLockedText.SetActive(false);
        // The horde delay starts showing 10, the same number Teste gives
        // MatchController.preparationTime.
        m.HordeDelayNumberText = Label("HordeDelayNumberText", s, "10");
        m.HordeDelaySelectorMinus = Btn("HordeDelaySelectorMinus", s);
        m.HordeDelaySelectorPlus = Btn("HordeDelaySelectorPlus", s);
        Btn("VoltarDaMatchConfigs", s, m.VoltarDaMatchConfigs);

        // Shop window and the slot choices for equipping.
        m.window = Ui("window", c, false);
        m.windowItens = Ui("windowItens", m.window.transform);
        // Two buttons are named BackToMenu, here and in the options window. The host's click needs
        // "window/BackToMenu" or "opcoesWindow/BackToMenu" to tell them apart.
        Btn("BackToMenu", m.window.transform, m.BackToMenu);
        // The slot-selection windows start inactive like the other windows, and their buttons have
        // no listener set here.
        m.weaponSlotSelection = Ui("weaponSlotSelection", c, false);
        Transform w = m.weaponSlotSelection.transform;
        m.selectWeapon1 = Btn("selectWeapon1", w);
        // Each "selected" image is a child of its slot button.
        m.selectedWeapon1 = Img("selectedWeapon1", m.selectWeapon1.transform);
        m.selectWeapon2 = Btn("selectWeapon2", w);
        m.selectedWeapon2 = Img("selectedWeapon2", m.selectWeapon2.transform);
        m.constructionSlotSelection = Ui("constructionSlotSelection", c, false);
        Transform k = m.constructionSlotSelection.transform;
        m.selectConstruction1 = Btn("selectConstruction1", k);
        m.selectedConstruction1 = Img("selectedConstruction1", m.selectConstruction1.transform);
        m.selectConstruction2 = Btn("selectConstruction2", k);
        m.selectedConstruction2 = Img("selectedConstruction2", m.selectConstruction2.transform);
        m.selectConstruction3 = Btn("selectConstruction3", k);
        m.selectedConstruction3 = Img("selectedConstruction3", m.selectConstruction3.transform);

        // Options.
        m.opcoesWindow = Ui("opcoesWindow", c, false);
        Transform o = m.opcoesWindow.transform;
        // The five quality buttons are stored in MenuUi's fields and also given their own
        // listeners.
        m.btnVeryLow = Btn("VeryLow", o, m.VeryLow);
        m.btnLow = Btn("Low", o, m.Low);
        m.btnMedium = Btn("Medium", o, m.Medium);
        m.btnHigh = Btn("High", o, m.High);
        m.btnVeryHigh = Btn("VeryHigh", o, m.VeryHigh);
        // Both volume sliders are plain Sliders with default values and no listener set here.
        m.sliderMusica = Ui("sliderMusica", o).AddComponent<Slider>();
        m.sliderEfeitos = Ui("sliderEfeitos", o).AddComponent<Slider>();
        Btn("BackToMenu", o, m.BackToMenu);
    }

    /// <summary>A store row; MenuUi names each copy after its item. The stat bars sit under their own parents.</summary>
    static GameObject StoreRow(string name)
    {
        return Prefab(name, go =>
        {
            Transform t = go.transform;
            StoreItem s = go.AddComponent<StoreItem>();
            s.nome = Label("nome", t);
            s.imagem = Img("imagem", t);
            s.precoTag = Ui("precoTag", t);
            s.preco = Label("preco", s.precoTag.transform);
            s.button = Btn("button", t);
            s.buttonText = Label("buttonText", s.button.transform);
            // The damage and fire-rate images each sit beside their text under a bar object of
            // their own.
            Transform dmgBar = Ui("dmgBar", t).transform;
            s.dmg = Img("dmg", dmgBar);
            s.dmgText = Label("dmgText", dmgBar);
            Transform fireRateBar = Ui("fireRateBar", t).transform;
            s.fireRate = Img("fireRate", fireRateBar);
            s.fireRateText = Label("fireRateText", fireRateBar);
            s.descriptionText = Label("descriptionText", t);
        });
    }

    /// <summary>The loading screen: a random slide on the background.</summary>
    static void Loading()
    {
        LoadingSlide slide = Ui("LoadingSlide").AddComponent<LoadingSlide>();
        slide.background = Img("background", slide.transform);
        // Three distinct blank sprites for the slide to pick from.
        slide.imagens = new[] { Blank(), Blank(), Blank() };
    }

    /// <summary>
    /// The match. The zombies come from +z (level 1's also from behind its camp); level 0's camp is at z 5, level 1's
    /// (the retreat) at z -12. Started directly (no saved inventory yet), it first adds what the menu would have left:
    /// loader, ads, inventory.
    /// </summary>
    static void Teste()
    {
        // Teste loaded straight from the command line finds no inventory. Coming from Menu, the
        // managers and inventory already exist, so none are made here.
        if (Inv.Inventory.instance == null)
        {
            Obj("SceneLoader").AddComponent<SceneLoader>().loadScreenName = "Loading";
            Obj("AdManager").AddComponent<AdManager>();
            Inventory();
        }

        // The camera sits 40 up and 40 back, pitched 45° down, so it looks at the world origin.
        GameObject camera = Obj("Main Camera", null, new Vector3(0, 40, -40));
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(45, 0, 0);
        camera.AddComponent<Camera>();

        GameObject ground = Obj("Ground");
        ground.layer = Layer("Ground");
        // The ground is 100 by 100, with its top face at y 0 because the center is half its
        // thickness down.
        Box(ground, new Vector3(100, 1, 100), false, new Vector3(0, -0.5f, 0));

        // MatchController before Ordas: Ordas reads the preparation time MatchController.Start sets.
        MatchController match = Obj("MatchController").AddComponent<MatchController>();
        // PlayerPrefab builds Armas from Weapons, which also sets the shared bullet before
        // Constructions is called below.
        match.playerPrefab = PlayerPrefab();
        match.preparationTime = 10;
        match.cmBrain = camera.AddComponent<CinemachineBrain>();
        GameObject deathCamera = Obj("cmDeathCamera");
        match.cmDeathCamera = deathCamera.AddComponent<CinemachineVirtualCamera>();
        // The death camera exists but starts inactive.
        deathCamera.SetActive(false);
        match.musicSource = Obj("musicSource");
        // A 60-second silent clip, looped, on the music source.
        Source(match.musicSource, Silent(60)).loop = true;

        Ordas ordas = Obj("Ordas").AddComponent<Ordas>();
        ordas.enemysParent = Obj("enemysParent").transform;
        GameObject zombie = ZombiePrefab();
        // Three waves of 2, 2 and 3 zombies, all from the one zombie prefab.
        ordas.ordas = new List<Orda> { Wave(zombie, 2), Wave(zombie, 2), Wave(zombie, 3) };
        ordas.spawnTimeVariation = 1;
        ordas.explosionObject = Effect("Explosao");
        // Level 0 at z 5 starts from wave 0, and level 1 at z -12 from wave 2. Both main zombie
        // spawns land at world z 25: 5 + 20 and -12 + 37.
        ordas.levels = new List<Level> { Level(0, 0, 5), Level(1, 2, -12) };
        // Only level 0's first barricade, at x -5, is marked dinamitavel.
        ordas.levels[0].barricadas[0].dinamitavel = true;
        // The last level's zombies may also come from behind its camp, into its zone.
        ordas.levels[1].zombieSpawnZones.Add(Obj("zombieSpawnZoneBehind", ordas.levels[1].transform, new Vector3(0, 0, -12)).transform);

        Construcoes construcoes = Obj("Construcoes").AddComponent<Construcoes>();
        // Placement tests against the Ground bit only (256).
        construcoes.layers = Mask("Ground");
        construcoes.instancingMaterial = Mat("instancing");
        construcoes.instancingErrorMaterial = Mat("instancingError");
        construcoes.linePrefab = Prefab("linha", go => go.AddComponent<LineRenderer>());
        construcoes.constructionSource = Source(construcoes.gameObject);
        // Only the first three defences (barbed wire, trap, mine) are listed here, so Torreta is
        // not in this list.
        construcoes.construcoes = Constructions().GetRange(0, 3);

        // The UI is built after MatchController because MatchUi fills match.controllers and binds
        // the match's reward methods to buttons.
        GameUI ui = MatchUi(match);
        // The PC input listener is handed the GameUI just built.
        Obj("PcInputListener").AddComponent<PcInputListener>().ui = ui;
        MouseCursorUpdate cursor = Obj("MouseCursorUpdate").AddComponent<MouseCursorUpdate>();
        cursor.miraCursor = new Texture2D(1, 1) { name = "mira" };
        cursor.miraVermelhaCursor = new Texture2D(1, 1) { name = "miraVermelha" };
        cursor.targets = Mask("Enemy");

        // The indicator sits at (0, 3, 4) with its mesh off, and forLevel 1 ties it to the retreat
        // level.
        RetreatIndicator indicator = Obj("RetreatIndicator", null, new Vector3(0, 3, 4)).AddComponent<RetreatIndicator>();
        indicator.mesh = indicator.gameObject.AddComponent<MeshRenderer>();
        indicator.mesh.enabled = false;
        indicator.bussola = Obj("bussola", indicator.transform).transform;
        indicator.forLevel = 1;

        Evacuacao evacuacao = Obj("Evacuacao").AddComponent<Evacuacao>();
        // Evacuation is tied to level 1, and its timeline child starts inactive.
        evacuacao.level = 1;
        evacuacao.timeline = Obj("timeline", evacuacao.transform);
        evacuacao.timeline.SetActive(false);

        // A building beside level 0's camp: walking into it hides its exterior, a wall on the Wall layer.
        GameObject predio = Obj("Predio3", null, new Vector3(14, 0, 4));
        // A 4 by 3 by 4 entry trigger sits inside the solid 6 by 10 by 6 exterior.
        Box(predio, new Vector3(4, 3, 4), true, new Vector3(0, 1.5f, 0));
        GameObject exterior = Obj("exterior", predio.transform);
        // Wall is also the layer in XRayCam's mask and in the bullets' hitOnlyThis.
        exterior.layer = Layer("Wall");
        Box(exterior, new Vector3(6, 10, 6), false, new Vector3(0, 5, 0));
        exterior.AddComponent<MeshRenderer>().material = Mat("predio");
        predio.AddComponent<Predio3ExteriorOff>().exterior = exterior.transform;
    }

    static Orda Wave(GameObject zombie, int number)
    {
        // A wave with a single element: number zombies of one prefab.
        return new Orda { ordaElements = new List<OrdaElement> { new OrdaElement { zombiePrefab = zombie, number = number } } };
    }

    /// <summary>A level at z: its zone (a trigger rays pass through), player spawn, zombie spawn, two barricades, the block behind.</summary>
    static Level Level(int index, int startWave, float z)
    {
        GameObject go = Obj("Level " + index, null, new Vector3(0, 0, z));
        go.layer = Layer("Ignore Raycast");
        // The zone is 20 wide and 12 deep around the level's z. Level 0's spans z -1 to 11, and
        // level 1's spans z -18 to -6.
        Box(go, new Vector3(20, 4, 12), true, new Vector3(0, 2, 0));
        Level level = go.AddComponent<Level>();
        level.level = index;
        level.startWave = startWave;
        // Level 0's player spawns one unit behind its center, at world z 4; other levels spawn at
        // the center.
        level.playerSpawn = Obj("playerSpawn", go.transform, new Vector3(0, 0, index == 0 ? -1 : 0)).transform;
        // A local z of 25 - z puts every level's zombie spawn at world z 25, whatever the level's
        // own z.
        level.zombieSpawnZones.Add(Obj("zombieSpawnZone", go.transform, new Vector3(0, 0, 25 - z)).transform);
        // Barricades stand at x -5 and 5, 7 ahead of the center: world z 12 for level 0 and -5 for
        // level 1.
        level.barricadas.Add(Barricade(go.transform, -5));
        level.barricadas.Add(Barricade(go.transform, 5));
        // The block behind sits 7 back, at world z -2 for level 0 and -19 for level 1, and starts
        // inactive.
        level.blockBehind = Obj("blockBehind", go.transform, new Vector3(0, 0, -7)).transform;
        level.blockBehind.gameObject.SetActive(false);
        return level;
    }

    static BarricadaDeFase Barricade(Transform level, float x)
    {
        GameObject go = Obj("Barricada", level, new Vector3(x, 0, 7));
        go.layer = Layer("Barricade");
        // A solid 4 by 2 by 1 box on the Barricade layer, standing on the ground.
        Box(go, new Vector3(4, 2, 1), false, new Vector3(0, 1, 0));
        BarricadaDeFase b = go.AddComponent<BarricadaDeFase>();
        b.hitSource = Source(go, Silent());
        // The health bar floats 3 above the barricade, with its fill image as a child.
        b.hpBar = Obj("hpBar", go.transform, new Vector3(0, 3, 0));
        b.hpBarhp = Img("hpBarhp", b.hpBar.transform);
        return b;
    }

    /// <summary>The player: a root holding the camera rig and bullets, and the moving body tagged Player.</summary>
    static GameObject PlayerPrefab()
    {
        return Prefab("Jogador", root =>
        {
            // Only this child has the Player tag, layer, body and collider; the camera rig and the
            // bullet parent are its siblings under the root.
            GameObject go = Obj("Player", root.transform);
            go.tag = "Player";
            go.layer = Layer("Player");
            Animator animator = go.AddComponent<Animator>();
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.drag = 5;
            Box(go, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
            // The follow camera sits 12 up and 10 back from the root, pitched 50° down.
            GameObject tCamera = Obj("tCamera", root.transform, new Vector3(0, 12, -10));
            tCamera.transform.eulerAngles = new Vector3(50, 0, 0);
            tCamera.AddComponent<CinemachineVirtualCamera>();

            Player player = go.AddComponent<Player>();
            player.playerRigdbody = body;
            player.playerVelocity = 30;
            player.virtualPlayerMaxVelocity = 6;
            player.tCamera = tCamera.transform;
            player.dummy = Obj("dummy", go.transform, new Vector3(0, 1, 0)).transform;
            player.animator = animator;
            player.cameraAimCollision = Mask("Ground");

            PlayerStatus status = go.AddComponent<PlayerStatus>();
            status.hp = 100;
            status.hitSource = Source(go, Silent());

            Armas armas = go.AddComponent<Armas>();
            armas.primaria = Weapons()[0];
            armas.secundaria = Weapons()[1];
            armas.mao = Obj("mao", go.transform, new Vector3(0, 1.2f, 0.5f)).transform;
            // The hand transform serves as both mao and weaponTrigger.
            armas.weaponTrigger = armas.mao;
            armas.bulletParent = Obj("bulletParent", root.transform).transform;
            armas.gunSoundsSource = Source(go);
            armas.iKTransform = Obj("iKTransform", go.transform).transform;
            armas.handBoneIK = Obj("handBoneIK", go.transform).AddComponent<TwoBoneIKConstraint>();
            // One Animator on the body is shared by Player, Armas, RagdollApplier and Steps.
            armas.animator = animator;
            armas.playerCharacter = go.transform;

            RagdollApplier ragdoll = go.AddComponent<RagdollApplier>();
            ragdoll.playerstatus = status;
            ragdoll.animator = animator;
            GameObject hips = Obj("hips", go.transform, new Vector3(0, 1, 0));
            // The hips start with a kinematic body and their collider off.
            hips.AddComponent<Rigidbody>().isKinematic = true;
            Box(hips, new Vector3(0.5f, 0.5f, 0.5f)).enabled = false;
            ragdoll.hipsTransform = hips.transform;

            XRayCam xray = go.AddComponent<XRayCam>();
            xray.cam = tCamera.transform;
            xray.foot = Obj("foot", go.transform, new Vector3(0, 0.1f, 0)).transform;
            xray.head = Obj("head", go.transform, new Vector3(0, 2, 0)).transform;
            xray.xRayMaterial = Mat("xRay");
            // XRayCam reads the Wall layer, the one Teste puts the building exterior on.
            xray.layers = Mask("Wall");

            Steps steps = go.AddComponent<Steps>();
            steps.stepsSource = Source(go);
            steps.stepClips = new List<AudioClip> { Silent(0.3f), Silent(0.3f) };
            steps.swingClip = Silent(0.3f);
            steps.hitClip = Silent(0.3f);
            steps.particleHit = Effect("particleHit");
            steps.particlePosition = Obj("particlePosition", go.transform, new Vector3(0, 1, 0.8f)).transform;
            steps.anim = animator;
            steps.stepTrheshold = 0.1f;
        });
    }

    /// <summary>The zombie: walks (NavMeshAgent), strikes (ZombieAI), dies dropping a coin and maybe a material.</summary>
    static GameObject ZombiePrefab()
    {
        // The drop prefabs are built before the zombie, so its SpawnItem entries can hold them.
        GameObject coin = Drop("moeda", ItemDrop.TipoItem.moeda, 5);
        GameObject material = Drop("material", ItemDrop.TipoItem.material, 20);
        return Prefab("Zumbi", go =>
        {
            go.tag = "Zombie";
            go.layer = Layer("Enemy");
            // A kinematic body and a solid 1 by 2 by 1 box; the agent stops 1 unit short, inside
            // the ZombieAI alcance of 1.5.
            go.AddComponent<Rigidbody>().isKinematic = true;
            Box(go, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
            go.AddComponent<NavMeshAgent>().stoppingDistance = 1;
            ZombieAI ai = go.AddComponent<ZombieAI>();
            ai.danoAconstrucao = 10;
            ai.danoBarricada = 10;
            ai.danoPlayer = 10;
            ai.alcance = 1.5f;
            ai.intervaloAtaque = 1;
            ZombieStats stats = go.AddComponent<ZombieStats>();
            stats.hp = 100;
            stats.speed = 3.5f;
            stats.zombieAI = ai;
            // The coin's range runs 0 to 1, and the material's 0.5 to 1; both drop one unit.
            stats.itens.Add(new SpawnItem { Prefab = coin, ChanceMin = 0, ChanceMax = 1, Quantidade = 1 });
            stats.itens.Add(new SpawnItem { Prefab = material, ChanceMin = 0.5f, ChanceMax = 1, Quantidade = 1 });
        });
    }

    static GameObject Drop(string name, ItemDrop.TipoItem tipo, int quantidade)
    {
        return Prefab(name, go =>
        {
            // A 0.5 pickup trigger resting on the origin; a coin gives 5 and a material 20, and
            // each lasts lifeTime 10.
            Box(go, new Vector3(0.5f, 0.5f, 0.5f), true, new Vector3(0, 0.25f, 0));
            ItemDrop d = go.AddComponent<ItemDrop>();
            d.tipo = tipo;
            d.quantidade = quantidade;
            d.lifeTime = 10;
            d.aim = Obj("aim", go.transform).transform;
            // The sound source is its own prefab, held by the drop.
            d.source = Prefab("source", s => Source(s));
            d.clip = Silent(0.3f);
        });
    }

    /// <summary>The match's canvas: on-screen controls, HUD, result screens, pause window.</summary>
    static GameUI MatchUi(MatchController match)
    {
        Transform canvas = Ui("Canvas").transform;
        GameUI ui = canvas.gameObject.AddComponent<GameUI>();
        // The on-screen controls; GameUI adds their listeners once the player is loaded.
        match.controllers = Ui("controllers", canvas);
        // The on-screen controls sit under match.controllers.
        Transform c = match.controllers.transform;
        // The weapon and construction buttons start inactive, the two wheel buttons active, and
        // the PC wheels hidden.
        ui.armaPrimaria = Btn("armaPrimaria", c, null, false);
        ui.armaPrimariaImg = Img("armaPrimariaImg", ui.armaPrimaria.transform);
        ui.armaSecundaria = Btn("armaSecundaria", c, null, false);
        ui.armaSecundariaImg = Img("armaSecundariaImg", ui.armaSecundaria.transform);
        ui.armasWheel = Btn("armasWheel", c);
        ui.PcArmasWheel = Ui("PcArmasWheel", canvas, false);
        // The out parameters fill GameUI's icon and cost-text fields straight from the helper.
        ui.construcao1 = ConstructionButton("construcao1", c, out ui.construcao1Img, out ui.costText1);
        ui.construcao2 = ConstructionButton("construcao2", c, out ui.construcao2Img, out ui.costText2);
        ui.construcao3 = ConstructionButton("construcao3", c, out ui.construcao3Img, out ui.costText3);
        ui.construcoesWheel = Btn("construcoesWheel", c);
        ui.PcConstrucoesWheel = Ui("PcConstrucoesWheel", canvas, false);

        Transform hud = Ui("HUD", canvas).transform;
        ui.hpBarForeground = Img("hpBarForeground", hud);
        ui.contadorMortesText = Label("contadorMortesText", hud);
        ui.zumbisRestantesText = Label("zumbisRestantesText", hud);
        ui.collectedCoinsText = Label("collectedCoinsText", hud);
        ui.materialsText = Label("materialsText", hud);
        // The wave banner, the timer and the retreat notice all start hidden inside the HUD.
        ui.ordaObject = Ui("ordaObject", hud, false).transform;
        ui.ordaTitleText = Label("ordaTitleText", ui.ordaObject);
        ui.ordaText = Label("ordaText", ui.ordaObject);
        ui.ordaTitle = Lang("Orda");
        ui.ordaTextTime = 3;
        ui.paraRecuar = Lang("Recue para a próxima área");
        ui.paraProximaOrda = Lang("Próxima orda em");
        ui.timer = Ui("timer", hud, false);
        ui.timerTitleText = Label("timerTitleText", ui.timer.transform);
        ui.timerText = Label("timerText", ui.timer.transform);
        ui.retreatObject = Ui("retreatObject", hud, false).transform;
        // The retreat text reads ui.paraRecuar, so this line must follow the assignment above it.
        Label("retreatText", ui.retreatObject, ui.paraRecuar.GetText());

        ui.zombiesCoinTitleText = Lang("Zumbis mortos");
        ui.wavesCoinTitleText = Lang("Ordas sobrevividas");
        ui.levelsCoinTitleText = Lang("Fases sobrevividas");
        ui.totalCoinTitleText = Lang("Total");
        ui.finishedGameTitleText = Lang("Fim de jogo");
        // The game-over and win screens each get their own label set, with the win labels suffixed
        // Win.
        ui.gameOverScreen = Ui("gameOverScreen", canvas, false);
        Transform s = ui.gameOverScreen.transform;
        ui.gameOverRtext = Label("gameOverRtext", s);
        ui.zombiesKilled = Label("zombiesKilled", s);
        ui.zombiesCoin = Label("zombiesCoin", s);
        ui.wavesSurvived = Label("wavesSurvived", s);
        ui.wavesCoin = Label("wavesCoin", s);
        ui.levelsSurvived = Label("levelsSurvived", s);
        ui.levelsCoin = Label("levelsCoin", s);
        ui.total = Label("total", s);
        ui.totalCoin = Label("totalCoin", s);
        ui.rewardCoin = Label("rewardCoin", s);
        ui.finishedGame = Label("finishedGame", s);
        // Both result screens get the same four buttons, so the host's click needs a path such as
        // "winScreen/Restart".
        ResultButtons(s, match, ui);
        ui.winScreen = Ui("winScreen", canvas, false);
        s = ui.winScreen.transform;
        ui.finishedGameWin = Label("finishedGameWin", s);
        ui.zombiesKilledWin = Label("zombiesKilledWin", s);
        ui.zombiesCoinWin = Label("zombiesCoinWin", s);
        ui.wavesSurvivedWin = Label("wavesSurvivedWin", s);
        ui.wavesCoinWin = Label("wavesCoinWin", s);
        ui.levelsSurvivedWin = Label("levelsSurvivedWin", s);
        ui.levelsCoinWin = Label("levelsCoinWin", s);
        ui.totalWin = Label("totalWin", s);
        ui.totalCoinWin = Label("totalCoinWin", s);
        ui.rewardCoinWin = Label("rewardCoinWin", s);
        ResultButtons(s, match, ui);

        ui.dead = Ui("dead", canvas, false);
        Label("deadText", ui.dead.transform, "Você morreu");
        ui.invaded = Ui("invaded", canvas, false);
        Label("invadedText", ui.invaded.transform, "Invadiram!");
        ui.botaoCancelar = Ui("botaoCancelar", canvas, false);
        // The cancel control is inactive and carries CancelarConstrucao.
        ui.botaoCancelar.AddComponent<CancelarConstrucao>();
        ui.pauseWindow = Ui("pauseWindow", canvas, false);
        Label("pauseText", ui.pauseWindow.transform, "Pausa");
        // The damage mark is an Animator on an active UI object.
        ui.damageMark = Ui("damageMark", canvas).AddComponent<Animator>();
        return ui;
    }

    /// <summary>A wheel button with its icon and its cost text (two levels down, as GameUI hides it).</summary>
    static Button ConstructionButton(string name, Transform parent, out Image img, out TMP_Text cost)
    {
        // Built inactive like the weapon buttons.
        Button b = Btn(name, parent, null, false);
        img = Img(name + "Img", b.transform);
        cost = Label("costText", Ui("custo", b.transform).transform);
        return b;
    }

    static void ResultButtons(Transform screen, MatchController match, GameUI ui)
    {
        Btn("RewardButton", screen, match.RewardButton);
        Btn("NotRewardPlayerEvent", screen, match.NotRewardPlayerEvent);
        Btn("Restart", screen, ui.RestartGame);
        Btn("BackToMenu", screen, ui.RetornarAoMenu);
    }

    static void Farm()
    {
        // Tools and seeds (Item.index as Tiles and Placeble read it: 0 scythe, 1 pickaxe, 2 axe, 3 carrot seeds) and the harvested carrot.
        // The seeds cost more than the starting money, so the shop refuses them until something is sold.
        GameObject foice = FarmItem("foice", 0, 50), picareta = FarmItem("picareta", 1, 50), machado = FarmItem("machado", 2, 50);
        // The seeds (index 3, 150) are the only item in the shop's buy list; the carrot (index 4,
        // 30) is the harvest.
        GameObject sementes = FarmItem("sementes", 3, 150), cenoura = FarmItem("cenoura", 4, 30);

        // The player stands 0.5 up, so its unit box rests on the ground plane's top at y 0.
        GameObject player = Obj("player", null, new Vector3(0, 0.5f, -4.5f));
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Box(player, Vector3.one);

        GameObject cam = Obj("Main Camera", null, new Vector3(0, 10, -10));
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        // The camera controller follows this player.
        cam.AddComponent<CameraController>().player = player.transform;

        Transform canvas = Ui("Canvas").transform;
        Calendario calendario = Obj("Calendario").AddComponent<Calendario>();
        calendario.horaUI = FarmText("horaUI", canvas);
        calendario.diaUI = FarmText("diaUI", canvas);

        // The starting tools sit in the list with their slots shown; ItemToadd (the seeds) joins them at Start.
        Inventario inventario = Obj("Inventario").AddComponent<Inventario>();
        // Ten slots; the loop below shows the tools' previews in the first three.
        inventario.itensUI = FarmSlots("itensUI", canvas);
        inventario.itens = new List<GameObject> { foice, picareta, machado };
        // Bounded by the item count, 3, which must not exceed the 10 slots.
        for (int i = 0; i < inventario.itens.Count; i++) inventario.itensUI[i].texture = inventario.itens[i].GetComponent<Item>().preview;
        inventario.ItemToadd = sementes;
        inventario.cenoura = cenoura;
        // The empty hand sits 0.5 to the player's right, as a child of the player.
        inventario.handEmpty = Obj("handEmpty", player.transform, new Vector3(0.5f, 0, 0));
        inventario.dinheiroUI = FarmText("dinheiroUI", canvas);

        Loja loja = Obj("Loja").AddComponent<Loja>();
        loja.inventario = inventario;
        loja.lojaPanel = Ui("lojaPanel", canvas, false);
        loja.itensUIVenda = FarmSlots("itensUIVenda", loja.lojaPanel.transform);
        loja.itensUICompra = FarmSlots("itensUICompra", loja.lojaPanel.transform);
        // The seeds are the only item the shop sells; the sell row starts empty.
        loja.itensCompra = new List<GameObject> { sementes };

        // Outside the grid, so a click on them finds no tile: the shop stall opens the shop, the bed sleeps.
        GameObject shop = Obj("loja", null, new Vector3(4.5f, 0.5f, 0));
        // The stall uses Placeble index 5; the field objects below use 0 to 2, and the planted
        // carrot uses 4.
        shop.AddComponent<Placeble>().index = 5;
        Box(shop, Vector3.one);
        GameObject bed = Obj("Cama", null, new Vector3(-4.5f, 0.5f, 0));
        // The bed is handed the calendar that the clock texts use.
        bed.AddComponent<Cama>().calendario = calendario;
        Box(bed, Vector3.one);

        // A carrot lying by the player: its trigger touches the player's collider.
        GameObject drop = Obj("cenoura", null, new Vector3(0.7f, 0.5f, -4.5f));
        // The player's box spans x -0.5 to 0.5, and this 0.5 box at x 0.7 spans 0.45 to 0.95, so
        // they overlap by 0.05 from the first frame.
        Item collectable = drop.AddComponent<Item>();
        collectable.index = 4;
        collectable.colectable = true;
        collectable.prefab = cenoura;
        collectable.inventario = inventario;
        Box(drop, new Vector3(0.5f, 0.5f, 0.5f), true);

        GameObject ground = Obj("groundPlane");
        // A thin 10 by 10 plane with its top at y 0.
        Box(ground, new Vector3(10, 0.1f, 10), false, new Vector3(0, -0.05f, 0));

        Tiles tiles = Obj("Tiles").AddComponent<Tiles>();
        tiles.inventario = inventario;
        // A 6 by 6 grid of 1-unit tiles.
        tiles.tilesNumber = new Vector2(6, 6);
        tiles.tileSize = 1;
        tiles.groundSafezoneSize = 2;
        tiles.mainCamera = camera;
        tiles.groundPlane = ground;
        // Tree, stone and grass use Placeble indexes 2, 1 and 0, the same numbers as the axe,
        // pickaxe and scythe Item indexes, with boxes 1, 0.6 and 0.2 tall.
        tiles.arvore = FarmPlaced("arvore", 2, 1);
        tiles.pedra = FarmPlaced("pedra", 1, 0.6f);
        tiles.grama = FarmPlaced("grama", 0, 0.2f);
        tiles.cliff = Prefab("cliff", go => { });
        // The planted carrot: four growth stages as children.
        tiles.cenoura = Prefab("cenoura", go =>
        {
            go.AddComponent<Placeble>().index = 4;
            Planta planta = go.AddComponent<Planta>();
            planta.fase1 = Obj("fase1", go.transform);
            planta.fase2 = Obj("fase2", go.transform);
            planta.fase3 = Obj("fase3", go.transform);
            planta.fase4 = Obj("fase4", go.transform);
            // Only stage 1 starts active.
            planta.fase2.SetActive(false);
            planta.fase3.SetActive(false);
            planta.fase4.SetActive(false);
            // The stage thresholds are 0.01, 0.02 and 0.03 hours, in rising order.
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
        // Ten RawImage slots named "0" to "9" under one row.
        for (int i = 0; i < 10; i++) slots.Add(Ui(i.ToString(), row).AddComponent<RawImage>());
        return slots;
    }

    static void Joystick()
    {
        Transform canvas = Ui("Canvas").transform;
        // Four joystick kinds, one at each of four screen points.
        VariableJoystick variable = JoyStick<VariableJoystick>(canvas, new Vector2(200, 200));
        JoyStick<FixedJoystick>(canvas, new Vector2(1720, 200));
        JoyStick<FloatingJoystick>(canvas, new Vector2(480, 540));
        JoyStick<DynamicJoystick>(canvas, new Vector2(1440, 540));

        GameObject body = Obj("Player");
        JoystickPlayerExample example = body.AddComponent<JoystickPlayerExample>();
        example.speed = 10;
        // Only the variable joystick is given to the player example.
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
        // background and handle are private fields of the base Joystick, so they are fetched from
        // typeof(Joystick). A lookup on typeof(T) does not return a base class's private fields.
        typeof(Joystick).GetField("background", flags).SetValue(stick, background);
        typeof(Joystick).GetField("handle", flags).SetValue(stick, handle);
        return stick;
    }
}
