using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Animations.Rigging;
using UnityEngine.UI;
using Cinemachine;
using TMPro;

public static partial class Scenes
{
    /// <summary>
    /// The match. The zombies come from +z; level 0's camp is at z 5, level 1's (the retreat) at z -12. Started
    /// directly (no saved inventory yet), it first adds what the menu would have left: loader, ads, inventory.
    /// </summary>
    static void Teste()
    {
        if (Inv.Inventory.instance == null)
        {
            Obj("SceneLoader").AddComponent<SceneLoader>().loadScreenName = "Loading";
            Obj("AdManager").AddComponent<AdManager>();
            Inventory();
        }

        GameObject camera = Obj("Main Camera", null, new Vector3(0, 40, -40));
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(45, 0, 0);
        camera.AddComponent<Camera>();

        GameObject ground = Obj("Ground");
        ground.layer = Layer("Ground");
        Box(ground, new Vector3(100, 1, 100), false, new Vector3(0, -0.5f, 0));

        // MatchController before Ordas: Ordas reads the preparation time MatchController.Start sets.
        MatchController match = Obj("MatchController").AddComponent<MatchController>();
        match.playerPrefab = PlayerPrefab();
        match.preparationTime = 10;
        match.cmBrain = camera.AddComponent<CinemachineBrain>();
        GameObject deathCamera = Obj("cmDeathCamera");
        match.cmDeathCamera = deathCamera.AddComponent<CinemachineVirtualCamera>();
        deathCamera.SetActive(false);
        match.musicSource = Obj("musicSource");
        Source(match.musicSource, Silent(60)).loop = true;

        Ordas ordas = Obj("Ordas").AddComponent<Ordas>();
        ordas.enemysParent = Obj("enemysParent").transform;
        GameObject zombie = ZombiePrefab();
        ordas.ordas = new List<Orda> { Wave(zombie, 2), Wave(zombie, 2), Wave(zombie, 3) };
        ordas.spawnTimeVariation = 1;
        ordas.explosionObject = Effect("Explosao");
        ordas.levels = new List<Level> { Level(0, 0, 5), Level(1, 2, -12) };
        ordas.levels[0].barricadas[0].dinamitavel = true;

        Construcoes construcoes = Obj("Construcoes").AddComponent<Construcoes>();
        construcoes.layers = Mask("Ground");
        construcoes.instancingMaterial = Mat("instancing");
        construcoes.instancingErrorMaterial = Mat("instancingError");
        construcoes.linePrefab = Prefab("linha", go => go.AddComponent<LineRenderer>());
        construcoes.constructionSource = Source(construcoes.gameObject);
        construcoes.construcoes = Constructions().GetRange(0, 3);

        GameUI ui = MatchUi(match);
        Obj("PcInputListener").AddComponent<PcInputListener>().ui = ui;
        MouseCursorUpdate cursor = Obj("MouseCursorUpdate").AddComponent<MouseCursorUpdate>();
        cursor.miraCursor = new Texture2D(1, 1) { name = "mira" };
        cursor.miraVermelhaCursor = new Texture2D(1, 1) { name = "miraVermelha" };
        cursor.targets = Mask("Enemy");

        RetreatIndicator indicator = Obj("RetreatIndicator", null, new Vector3(0, 3, 4)).AddComponent<RetreatIndicator>();
        indicator.mesh = indicator.gameObject.AddComponent<MeshRenderer>();
        indicator.mesh.enabled = false;
        indicator.bussola = Obj("bussola", indicator.transform).transform;
        indicator.forLevel = 1;

        Evacuacao evacuacao = Obj("Evacuacao").AddComponent<Evacuacao>();
        evacuacao.level = 1;
        evacuacao.timeline = Obj("timeline", evacuacao.transform);
        evacuacao.timeline.SetActive(false);

        // A building beside level 0's camp: walking into it hides its exterior, a wall on the Wall layer.
        GameObject predio = Obj("Predio3", null, new Vector3(14, 0, 4));
        Box(predio, new Vector3(4, 3, 4), true, new Vector3(0, 1.5f, 0));
        GameObject exterior = Obj("exterior", predio.transform);
        exterior.layer = Layer("Wall");
        Box(exterior, new Vector3(6, 10, 6), false, new Vector3(0, 5, 0));
        exterior.AddComponent<MeshRenderer>().material = Mat("predio");
        predio.AddComponent<Predio3ExteriorOff>().exterior = exterior.transform;
    }

    static Orda Wave(GameObject zombie, int number)
    {
        return new Orda { ordaElements = new List<OrdaElement> { new OrdaElement { zombiePrefab = zombie, number = number } } };
    }

    /// <summary>A level at z: its zone (a trigger rays pass through), player spawn, zombie spawn, two barricades, the block behind.</summary>
    static Level Level(int index, int startWave, float z)
    {
        GameObject go = Obj("Level " + index, null, new Vector3(0, 0, z));
        go.layer = Layer("Ignore Raycast");
        Box(go, new Vector3(20, 4, 12), true, new Vector3(0, 2, 0));
        Level level = go.AddComponent<Level>();
        level.level = index;
        level.startWave = startWave;
        level.playerSpawn = Obj("playerSpawn", go.transform, new Vector3(0, 0, index == 0 ? -1 : 0)).transform;
        level.zombieSpawnZones.Add(Obj("zombieSpawnZone", go.transform, new Vector3(0, 0, 25 - z)).transform);
        level.barricadas.Add(Barricade(go.transform, -5));
        level.barricadas.Add(Barricade(go.transform, 5));
        level.blockBehind = Obj("blockBehind", go.transform, new Vector3(0, 0, -7)).transform;
        level.blockBehind.gameObject.SetActive(false);
        return level;
    }

    static BarricadaDeFase Barricade(Transform level, float x)
    {
        GameObject go = Obj("Barricada", level, new Vector3(x, 0, 7));
        go.layer = Layer("Barricade");
        Box(go, new Vector3(4, 2, 1), false, new Vector3(0, 1, 0));
        BarricadaDeFase b = go.AddComponent<BarricadaDeFase>();
        b.hitSource = Source(go, Silent());
        b.hpBar = Obj("hpBar", go.transform, new Vector3(0, 3, 0));
        b.hpBarhp = Img("hpBarhp", b.hpBar.transform);
        return b;
    }

    /// <summary>The player: a root holding the camera rig and bullets, and the moving body tagged Player.</summary>
    static GameObject PlayerPrefab()
    {
        return Prefab("Jogador", root =>
        {
            GameObject go = Obj("Player", root.transform);
            go.tag = "Player";
            go.layer = Layer("Player");
            Animator animator = go.AddComponent<Animator>();
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.drag = 5;
            Box(go, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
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
            armas.weaponTrigger = armas.mao;
            armas.bulletParent = Obj("bulletParent", root.transform).transform;
            armas.gunSoundsSource = Source(go);
            armas.iKTransform = Obj("iKTransform", go.transform).transform;
            armas.handBoneIK = Obj("handBoneIK", go.transform).AddComponent<TwoBoneIKConstraint>();
            armas.animator = animator;
            armas.playerCharacter = go.transform;

            RagdollApplier ragdoll = go.AddComponent<RagdollApplier>();
            ragdoll.playerstatus = status;
            ragdoll.animator = animator;
            GameObject hips = Obj("hips", go.transform, new Vector3(0, 1, 0));
            hips.AddComponent<Rigidbody>().isKinematic = true;
            Box(hips, new Vector3(0.5f, 0.5f, 0.5f)).enabled = false;
            ragdoll.hipsTransform = hips.transform;

            XRayCam xray = go.AddComponent<XRayCam>();
            xray.cam = tCamera.transform;
            xray.foot = Obj("foot", go.transform, new Vector3(0, 0.1f, 0)).transform;
            xray.head = Obj("head", go.transform, new Vector3(0, 2, 0)).transform;
            xray.xRayMaterial = Mat("xRay");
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
        GameObject coin = Drop("moeda", ItemDrop.TipoItem.moeda, 5);
        GameObject material = Drop("material", ItemDrop.TipoItem.material, 20);
        return Prefab("Zumbi", go =>
        {
            go.tag = "Zombie";
            go.layer = Layer("Enemy");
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
            stats.itens.Add(new SpawnItem { Prefab = coin, ChanceMin = 0, ChanceMax = 1, Quantidade = 1 });
            stats.itens.Add(new SpawnItem { Prefab = material, ChanceMin = 0.5f, ChanceMax = 1, Quantidade = 1 });
        });
    }

    static GameObject Drop(string name, ItemDrop.TipoItem tipo, int quantidade)
    {
        return Prefab(name, go =>
        {
            Box(go, new Vector3(0.5f, 0.5f, 0.5f), true, new Vector3(0, 0.25f, 0));
            ItemDrop d = go.AddComponent<ItemDrop>();
            d.tipo = tipo;
            d.quantidade = quantidade;
            d.lifeTime = 10;
            d.aim = Obj("aim", go.transform).transform;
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
        Transform c = match.controllers.transform;
        ui.armaPrimaria = Btn("armaPrimaria", c, null, false);
        ui.armaPrimariaImg = Img("armaPrimariaImg", ui.armaPrimaria.transform);
        ui.armaSecundaria = Btn("armaSecundaria", c, null, false);
        ui.armaSecundariaImg = Img("armaSecundariaImg", ui.armaSecundaria.transform);
        ui.armasWheel = Btn("armasWheel", c);
        ui.PcArmasWheel = Ui("PcArmasWheel", canvas, false);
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
        Label("retreatText", ui.retreatObject, ui.paraRecuar.GetText());

        ui.zombiesCoinTitleText = Lang("Zumbis mortos");
        ui.wavesCoinTitleText = Lang("Ordas sobrevividas");
        ui.levelsCoinTitleText = Lang("Fases sobrevividas");
        ui.totalCoinTitleText = Lang("Total");
        ui.finishedGameTitleText = Lang("Fim de jogo");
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
        ui.botaoCancelar.AddComponent<CancelarConstrucao>();
        ui.pauseWindow = Ui("pauseWindow", canvas, false);
        Label("pauseText", ui.pauseWindow.transform, "Pausa");
        ui.damageMark = Ui("damageMark", canvas).AddComponent<Animator>();
        return ui;
    }

    /// <summary>A wheel button with its icon and its cost text (two levels down, as GameUI hides it).</summary>
    static Button ConstructionButton(string name, Transform parent, out Image img, out TMP_Text cost)
    {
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
}
