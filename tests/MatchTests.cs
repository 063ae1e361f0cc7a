/*
 * Drives the Teste match through the Game harness's text commands (wait, axis, press, mouse,
 * click, call, get, ui, ad) and checks the singletons and scene objects they change. Helpers spawn
 * zombies and finished defences straight from the scene's prefabs, turn world points into mouse
 * commands through the main camera, and read values back through the get command. Each test builds
 * its own Game, and the O, P and M shortcuts resolve the singletons of whatever match is loaded at
 * the moment they are read.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The match on the Teste scene: what a player does in it, then the rules it rests on.</summary>
public class MatchTests
{
    /// <summary>
    /// These are read on every use rather than cached, so a test that restarts the match reaches
    /// whatever instance is current after the restart.
    /// </summary>
    static Ordas O { get { return Ordas.instance; } }
    static PlayerStatus P { get { return PlayerStatus.instance; } }
    static MatchController M { get { return MatchController.instance; } }

    /// <summary>The match started directly; the loader (from the preload) carries the level and delay as the menu sets them.</summary>
    static Game Match(int level = 0, int delay = 10)
    {
        var g = new Game("Teste");
        SceneLoader.instance.selectedLevel = level;
        SceneLoader.instance.selectedDelay = delay;
        return g;
    }

    /// <summary>
    /// Copies the zombie prefab of the first element of wave 0 at ground height, unrotated; the
    /// tests place these on defences, near camps or near the player.
    /// </summary>
    static ZombieStats Zombie(float x, float z)
    {
        return UnityEngine.Object.Instantiate(O.ordas[0].ordaElements[0].zombiePrefab, new Vector3(x, 0, z), Quaternion.identity).GetComponent<ZombieStats>();
    }

    /// <summary>A defence already built (out of its preview) at x, z.</summary>
    static ConstrucaoInstance Built(int index, float x, float z)
    {
        // The index is used as the tests use it: 0 barbed wire, 1 bear trap, 2 mine, and 3 the
        // base that holds the turret as a child.
        var c = UnityEngine.Object.Instantiate(Scenes.Constructions()[index].prefab, new Vector3(x, 0, z), Quaternion.identity).GetComponent<ConstrucaoInstance>();
        // Prefabs come in preview mode, and clearing that mode is what lets the defence act;
        // TrapSnapsOnceAtATimeAndMineBlowsOnce shows a mine left in preview that never detonates.
        c.instancingMode = false;
        return c;
    }

    static void Kill(Game g, int n)
    {
        // Each round deals 1000 damage through the call command and then waits 0.05 s, so n rounds
        // are counted as n kills by the assertions that follow.
        for (int i = 0; i < n; i++) g.Run("call ZombieStats.Dano 1000", "wait 0.05");
    }

    /// <summary>The mouse command that points at a world point through the main camera.</summary>
    static string Mouse(Vector3 p, string button = "")
    {
        Transform cam = Camera.main.transform;
        // Inverts Camera.ScreenPointToRay in three steps. First the point is taken into the
        // camera's local frame and divided by its depth. Then it is scaled by the tangent of half
        // the 60 degree field of view (Math.PI / 6), with x also divided by the 16:9 aspect. Last,
        // the -1 to 1 range is mapped onto the fixed 1920 by 1080 screen.
        Vector3 l = Quaternion.Inverse(cam.rotation) * (p - cam.position);
        float tan = (float)Math.Tan(Math.PI / 6);
        // A point straight down the camera's forward axis has l.x = l.y = 0, so it maps to 960,
        // 540, the centre of the screen.
        float x = (l.x / l.z / (tan * 16 / 9) + 1) * 960, y = (l.y / l.z / tan + 1) * 540;
        // Invariant culture keeps the decimal separator a dot whatever the system locale is.
        return string.Format(CultureInfo.InvariantCulture, "mouse {0:0.#} {1:0.#} {2}", x, y, button);
    }

    /// <summary>
    /// The get command answers as name = value. This keeps the text after the first " = " (up to
    /// any second one) and trims it, so numbers and booleans are compared as strings such as "2" or
    /// "True".
    /// </summary>
    static string Get(Game g, string member) { return g.Run("get " + member).Split(" = ")[1].Trim(); }
    /// <summary>
    /// Counts the loaded objects that carry T, which shows spawns (zombies, bullets) and removals.
    /// </summary>
    static int Count<T>() where T : Component { return Engine.Objects.Count(o => o.GetComponent<T>() != null); }

    [Fact]
    public void MatchStartsAtTheChosenLevel()
    {
        var g = Match(level: 1);
        g.Run("wait 0.1");
        // Level 1 puts the player on that level's spawn point, and the wave and level counters
        // then read 2 and 1.
        Assert.Equal(O.levels[1].playerSpawn.position, Player.instance.transform.position);
        Assert.Equal("2", Get(g, "Ordas.ordaAtual"));
        Assert.Equal("1", Get(g, "Ordas.levelAtual"));
        // Level 1's earlier camp was left silently: its dynamite went off without an explosion, the rest weakened.
        Assert.Equal(50, Assert.Single(O.levels[0].barricadas).hp);
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("Explosao"));
        // The log line and the HUD show the starting loadout: the pistol as primary and weapon 1's
        // image in the secondary slot, with costText2 reading 150.
        Assert.Contains("PRIMARIA = Pistola", g.log);
        Assert.Same(Scenes.Weapons()[1].uiImage, Game.Find<GameUI>().armaSecundariaImg.sprite);
        Assert.Equal("150", Get(g, "GameUI.costText2.text"));
    }

    [Fact]
    public void WavesComeAfterTheCountdownAndALevelEndsInARetreat()
    {
        var g = Match(delay: 3);
        // With a 3 s delay the first wave falls between the two checks: no zombie at 2.9 s, and by
        // 4.1 s two zombies, all spawned beyond z = 20.
        g.Run("wait 2.9");
        Assert.Equal(0, Count<ZombieStats>());
        g.Run("wait 1.2");
        Assert.Equal(2, Count<ZombieStats>());
        Assert.All(Engine.Objects.Where(o => o.GetComponent<ZombieStats>() != null), z => Assert.True(z.transform.position.z > 20));
        Kill(g, 2);
        Assert.Equal("2", Get(g, "Ordas.zumbisMortos"));
        Assert.Equal("True", Get(g, "Ordas.retreating"));
        Assert.Contains("retreatText: \"Recue para a próxima área\"", g.Run("ui"));
        // Holding Movement Y at -1 for 2.5 s walks the player back; once the axis is released the
        // retreat has ended and level 1's blockBehind is active.
        g.Run("axis Movement Y -1", "wait 2.5", "axis Movement Y 0", "wait 0.2");
        Assert.Equal("False", Get(g, "Ordas.retreating"));
        Assert.True(O.levels[1].blockBehind.gameObject.activeSelf);
        // 3.5 s after the retreat the next wave is out: the wave counter reads 1 and two zombies
        // are alive.
        g.Run("wait 3.5");
        Assert.Equal("1", Get(g, "Ordas.ordaAtual"));
        Assert.Equal("2", Get(g, "Ordas.zumbisVivos"));
    }

    [Fact]
    public void MovingAimingXRayAndCursor()
    {
        var g = Match();
        // One second at full Movement X carries the player more than 3 units along +x, and Aim Y
        // -1 then turns him to face -z, a yaw of 180.
        g.Run("wait 0.1", "axis Movement X 1", "wait 1", "axis Movement X 0");
        Assert.True(Player.instance.transform.position.x > 3);
        g.Run("axis Aim Y -1", "wait 0.1");
        Assert.Equal(180, Player.instance.transform.eulerAngles.y, 1);
        var z = Zombie(-6, 20);
        var cursor = Game.Find<MouseCursorUpdate>();
        // With the aim stick released, the mouse takes over aiming. Pointing at (-6, 0, 10) shows
        // the plain crosshair and turns his yaw past 270, and pointing one unit above the zombie's
        // position shows the red crosshair.
        g.Run("axis Aim Y 0", Mouse(new Vector3(-6, 0, 10)), "wait 0.1");
        Assert.Same(cursor.miraCursor, Cursor.current);
        Assert.True(Player.instance.transform.eulerAngles.y > 270);
        g.Run(Mouse(z.transform.position + Vector3.up), "wait 0.05");
        Assert.Same(cursor.miraVermelhaCursor, Cursor.current);

        // Behind the building, seen from the player's camera: its exterior turns see-through, and back when he leaves.
        var xray = Game.Find<XRayCam>();
        var wall = Game.Find<Predio3ExteriorOff>().exterior.GetComponent<Renderer>();
        // Kept so the wall's material can be compared by reference once the player walks away.
        Material normal = wall.material;
        Player.instance.transform.position = new Vector3(20, 0, 10);
        g.Run("wait 0.05");
        Assert.Same(xray.xRayMaterial, wall.material);
        Player.instance.transform.position = new Vector3(0, 0, 4);
        g.Run("wait 0.05");
        Assert.Same(normal, wall.material);
    }

    [Fact]
    public void ShootingKillsAndSwitchesWeapons()
    {
        var g = Match();
        Zombie(5, 13);
        // The aim axes (5, 9) point toward the zombie placed at (5, 13), and Fire1 is held for
        // 0.95 s.
        g.Run("axis Aim X 5", "axis Aim Y 9", "wait 0.5", "press Fire1", "wait 0.95", "release Fire1", "wait 0.3");
        // Five shots in that second (300 a minute): four kill the zombie, the fifth flies on.
        Assert.Equal(1, O.zumbisMortos);
        Assert.Equal(1, Count<Bullet>());

        // Weapon 2 swaps to the shotgun within a second, and a single tap of Fire1 then adds eight
        // bullets at once.
        g.Run("press Weapon 2", "release Weapon 2", "wait 1");
        Assert.Equal("Escopeta(Clone)", Armas.instance.weapon.name);
        int before = Count<Bullet>();
        g.Run("press Fire1", "wait 0.05", "release Fire1");
        Assert.Equal(before + 8, Count<Bullet>());

        // No shot with the pointer over UI, nor while building.
        g.Run("wait 1.1");
        before = Count<Bullet>();
        g.Run("mouse 10 10 down ui", "press Fire1", "wait 0.1", "release Fire1", "mouse 10 10 up");
        g.Run("call GameUI.SelecionarConstrucao1", "press Fire1", "wait 0.1", "release Fire1");
        Assert.Equal(before, Count<Bullet>());

        // The weapon wheel's primary button brings the pistol back.
        g.Run("click armasWheel", "click armaPrimaria", "wait 0.05");
        Assert.Equal("Pistola(Clone)", Armas.instance.weapon.name);
    }

    [Fact]
    public void BurstRifleAndExplosiveLauncher()
    {
        var g = Match();
        // Slots 1 and 2 are filled with weapons 2 and 3 straight through the inventory. The held
        // Fire1 gives three bullets in the first 0.5 s and only one more in the next 0.8 s.
        var inv = Inv.Inventory.instance;
        inv.EquipWeapon(1, inv.armas[2]);
        inv.EquipWeapon(2, inv.armas[3]);
        g.Run("axis Aim Y -1", "wait 1.2", "press Fire1", "wait 0.5");
        Assert.Equal(3, Count<Bullet>());
        g.Run("wait 0.8", "release Fire1");
        Assert.Equal(4, Count<Bullet>());

        Zombie(-5, 13);
        Zombie(-3, 13);
        // Switched to slot 2 and aimed at the two zombies 2 units apart, one shot kills both and
        // leaves an explosion particle behind.
        g.Run("press Weapon 2", "axis Aim Y 9", "axis Aim X -5", "wait 1.6", "press Fire1", "wait 0.05", "release Fire1", "wait 0.5");
        Assert.Equal(2, O.zumbisMortos);
        Assert.Contains(Engine.Objects, o => o.name == "particleExplosion(Clone)");
    }

    [Fact]
    public void BuildingPlacesTurnsAndPays()
    {
        var g = Match();
        Construcoes.instance.construcoes.RemoveAt(2); // a wheel configured with two
        // Opening the wheel, choosing construcao1 and pressing the mouse at the origin puts down a
        // preview drawn with the placing material.
        g.Run("wait 0.1", "press Construction wheel", "wait 0.05", "click construcao1", Mouse(Vector3.zero, "down"), "wait 0.05");
        Assert.Same(Construcoes.instance.instancingMaterial, Game.Find<BarbedWire>().GetComponent<Renderer>().material);
        // Dragging to (3, 0, 0) and releasing leaves the wire at the origin, turned toward the
        // drag (+x is a yaw of 90). The wire gets its prefab's own material back, and 100
        // materials are spent (1000 down to 900).
        g.Run(Mouse(new Vector3(3, 0, 0)), "wait 0.05", Mouse(new Vector3(3, 0, 0), "up"), "wait 0.05");
        var wire = Game.Find<BarbedWire>();
        Assert.False(wire.GetComponent<ConstrucaoInstance>().instancingMode);
        Assert.True(wire.transform.position.magnitude < 0.01f);
        Assert.Equal(90, wire.transform.eulerAngles.y, 1);
        Assert.Equal(Scenes.Constructions()[0].prefab.GetComponent<Renderer>().material, wire.GetComponent<Renderer>().material);
        Assert.Equal(900, P.materials);
        Assert.Equal(0, Count<LineRenderer>());

        // At 120 materials the wheel's other two choices are refused, and the wheel stays open.
        P.materials = 120;
        g.Run("release Construction wheel", "press Construction wheel", "wait 0.05");
        Assert.Contains("construcao2 is not interactable", g.Run("click construcao2"));
        Assert.Contains("construcao3 is not interactable", g.Run("click construcao3"));
        Assert.True(Game.Find<GameUI>().PcConstrucoesWheel.activeSelf);
    }

    [Fact]
    public void DefencesHurtZombies()
    {
        var g = Match();
        // Each defence gets a zombie on top of it, except the turret's, which stands 6 units
        // beyond it at z = 26; the turret is left with two shots.
        var wire = Built(0, -12, 20);
        var trap = Built(1, -4, 20).GetComponent<BearTrap>();
        Built(2, 4, 20);
        var turret = Built(3, 12, 20).GetComponentInChildren<Turret>();
        turret.tirosDisponiveis = 2;
        ZombieStats wired = Zombie(-12, 20), trapped = Zombie(-4, 20), mined = Zombie(4, 20), shot = Zombie(12, 26);
        // After 0.1 s the wire has slowed its zombie to 0.35 and taken 10 hp from it. The trap has
        // bitten for 50 and closed, and the mine's zombie is already gone.
        g.Run("wait 0.1");
        Assert.Equal(0.35f, wired.GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
        Assert.Equal(50, trapped.hp);
        Assert.False(trap.open);
        Assert.True(mined == null);
        Assert.Equal(90, wired.hp);
        // 1.2 s later the wire has taken another 10 hp and worn itself down below 100.
        g.Run("wait 1.2");
        Assert.Equal(80, wired.hp);
        Assert.True(wire.hp < 100);
        // By 2.8 s the trap has reopened, and the turret has fired, hurt its zombie and been
        // destroyed.
        g.Run("wait 1.5");
        Assert.True(trap.open);
        Assert.True(turret.tiros > 0);
        Assert.True(shot.hp < 100);
        Assert.True(turret == null);
    }

    [Fact]
    public void ZombiesStrikeBarricadesDieAndDrop()
    {
        var g = Match(delay: 1);
        // With a 1 s delay, 6.5 s is enough for level 0's first wave to strike a barricade.
        g.Run("wait 6.5");
        Assert.Contains(O.levels[0].barricadas, b => b.hp < 100);
        // One of the two zombies dies: one stays alive, 10 coins are earned, and nothing is
        // dropped.
        g.Run("call ZombieStats.Dano 1000", "wait 1");
        Assert.Equal(1, O.zumbisMortos);
        Assert.Equal(1, O.zumbisVivos);
        Assert.Equal(10, P.coins);
        Assert.Equal(0, Count<ItemDrop>());
    }

    [Fact]
    public void AZombieFromBehindTheCampHurtsThenKillsThePlayer()
    {
        var g = Match(level: 1, delay: 1);
        UnityEngine.Random.InitState(5); // one of the last wave's three comes from behind the camp
        // After 3 s the zombie from behind is the only one with z < 0, and it is kept so the death
        // camera can be checked against it.
        g.Run("wait 3");
        ZombieStats behind = Engine.Objects.Select(o => o.GetComponent<ZombieStats>()).Single(z => z != null && z.transform.position.z < 0);
        // By 5.5 s it has struck once: hp goes from 100 to 90, the bar shows 90 / 100 = 0.9, and
        // the damage mark is raised.
        g.Run("wait 2.5");
        Assert.Equal(90, P.hp);
        Assert.Equal(0.9f, Game.Find<GameUI>().hpBarForeground.fillAmount, 3);
        Assert.True(Game.Find<GameUI>().damageMark.GetBool("DAM"));
        // By 15 s the player is dead: time slows to 0.05, the death camera follows his killer, and
        // the ragdoll's hips are no longer kinematic.
        g.Run("wait 9.5");
        Assert.False(P.isAlive);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.True(M.cmDeathCamera.gameObject.activeSelf);
        Assert.Same(behind.transform, M.cmDeathCamera.Follow);
        Assert.False(Game.Find<RagdollApplier>().hipsTransform.GetComponent<Rigidbody>().isKinematic);
        Assert.Contains("dead/deadText", g.Run("ui"));
        // Three more seconds bring up the game over screen, and the time scale is back at 1.
        string ui = g.Run("wait 3", "ui");
        Assert.Contains("gameOverRtext: \"Você morreu\"", ui);
        Assert.Equal(1, Time.timeScale);

        // Restarted, the new match's HUD marks a hit; the old one's is gone.
        g.Run("click gameOverScreen/Restart", "wait 0.5");
        P.Dano(10, P.transform);
        Assert.True(Game.Find<GameUI>().damageMark.GetBool("DAM"));
    }

    [Fact]
    public void ZombiesBreakTheLeftoverBarricadeThenInvadeThroughTheCurrentLevels()
    {
        var g = Match(level: 1, delay: 1);
        // Read before any Run, while level 0 still lists both barricades. By 0.1 s only one is
        // left (see MatchStartsAtTheChosenLevel), and the list is empty once this one is
        // destroyed, so index 1 names the survivor.
        BarricadaDeFase leftover = O.levels[0].barricadas[1];
        // The wave strikes the leftover first: it is below 50 after 5 s while level 1's barricades
        // stay at 100.
        g.Run("wait 5");
        Assert.True(leftover.hp < 50);
        Assert.All(O.levels[1].barricadas, b => Assert.Equal(100, b.hp));
        // At 7 s the leftover is destroyed and delisted without ending the match or logging the
        // destruction message. That message and the invasion ending (reason 1) come only by 14.5
        // s.
        g.Run("wait 2");
        Assert.True(leftover == null);
        Assert.Empty(O.levels[0].barricadas);
        Assert.False(M.gameOver);
        Assert.DoesNotContain("Barricada Destruida !!!", g.log);
        g.Run("wait 7.5");
        Assert.Contains("Barricada Destruida !!!", g.log);
        Assert.Equal(1, M.gameOverReason);
        Assert.Contains("invaded/invadedText", g.Run("ui"));
        Assert.Contains("gameOverRtext: \"Os zumbis invadiram o acampamento\"", g.Run("wait 3", "ui"));
    }

    [Fact]
    public void RewardedAdDoublesTheCoinsAndGoesBackToTheMenu()
    {
        var g = new Game("Menu");
        // From the menu, two clicks on Jogar and 6 s lead into the Teste match.
        g.Run("click Jogar", "click Jogar", "wait 6");
        Assert.Equal("Teste", Engine.sceneName);
        float coins = Inv.Inventory.instance.coins;
        Zombie(-8, 20);
        Zombie(3, 4);
        // One zombie dies to the call (the +10 coins), and with hp set to 1 the match ends within
        // 4 s; the reward offered is double the earnings, 20.
        g.Run("call ZombieStats.Dano 1000", "wait 1");
        P.hp = 1;
        string ui = g.Run("wait 4", "ui");
        Assert.Contains("totalCoin: \"+10\"", ui);
        Assert.Contains("rewardCoin: \"20\"", ui);
        g.Run("call AdManager.ShowInterstitialAd", "wait 0.5"); // not the rewarded video: no pay
        Assert.Equal(("Teste", coins), (Engine.sceneName, Inv.Inventory.instance.coins));
        g.Run("click RewardButton", "wait 0.5");
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Equal(coins + 20, Inv.Inventory.instance.coins);
        Assert.Equal((1, 1), (Count<AdManager>(), Count<SceneLoader>())); // the menu's second visit keeps one of each
        // A new Game on the same save folder starts from the saved state, so the 20 extra coins
        // must have been kept.
        new Game("Menu", g.saveFolder);
        Assert.Equal(coins + 20, Inv.Inventory.instance.coins);
    }

    [Fact]
    public void HudShowsTheMatchAndPauseStopsTime()
    {
        var g = Match(delay: 5);
        // The 5 s delay minus 1.5 s leaves 3.5 s, which is shown as 3.
        string ui = g.Run("wait 1.5", "ui");
        Assert.Contains("timerTitleText: \"Próxima orda em\"", ui);
        Assert.Contains("timerText: \"3\"", ui);
        Assert.Contains("ordaText: \"1\"", ui);
        Assert.Contains("materialsText: \"1000\"", ui);
        // Paused for 2 s, the timer still reads 3, so the pause stops the countdown.
        ui = g.Run("press Pause", "release Pause", "wait 2", "ui");
        Assert.Contains("pauseWindow/pauseText", ui);
        Assert.Contains("timerText: \"3\"", ui);
        // Unpaused, 5 more seconds run past the remaining 3.5 s, which lets the first wave's two
        // zombies in.
        g.Run("press Pause", "release Pause", "wait 5");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("zumbisRestantesText: \"2\"", g.Run("ui"));
        Kill(g, 1);
        ui = g.Run("wait 1.5", "ui");
        Assert.Contains("contadorMortesText: \"1\"", ui);
        Assert.Contains("zumbisRestantesText: \"1\"", ui);
        Assert.Contains("collectedCoinsText: \"10\"", ui);
        // Holding Weapon wheel shows the primary slot, and Weapon 2 then selects slot 2.
        Assert.Contains("armaPrimaria", g.Run("press Weapon wheel", "wait 0.05", "ui"));
        g.Run("press Weapon 2", "wait 0.05");
        Assert.Equal(2, Armas.instance.selection);
    }

    [Fact]
    public void PropsAndAnimationEvents()
    {
        var g = Match(delay: 1);
        g.Run("wait 2.5");
        Kill(g, 2);
        // Once level 0's wave is cleared, the retreat indicator shows and points to -z (yaw 180).
        // After the walk back it hides and the evacuation timeline starts.
        var indicator = Game.Find<RetreatIndicator>();
        Assert.True(indicator.mesh.enabled);
        Assert.Equal(180, indicator.transform.eulerAngles.y, 1);
        g.Run("axis Movement Y -1", "wait 2.5", "axis Movement Y 0", "wait 0.2");
        Assert.False(indicator.mesh.enabled);
        Assert.True(Game.Find<Evacuacao>().timeline.activeSelf);

        var steps = Game.Find<Steps>();
        // The Steps animation events are called directly. A step plays one of the step clips,
        // Swing and Hit play their own clips, and ParticleHit spawns a hit effect that plays once.
        g.Run("axis Movement X 1", "wait 0.5", "call Steps.Stepv");
        Assert.Contains(steps.stepsSource.clip, steps.stepClips);
        g.Run("call Steps.Swing");
        Assert.Same(steps.swingClip, steps.stepsSource.clip);
        g.Run("call Steps.Hit");
        Assert.Same(steps.hitClip, steps.stepsSource.lastPlayed);
        g.Run("call Steps.ParticleHit", "wait 0.05");
        var hit = Engine.Objects.Single(o => o.name == "particleHit(Clone)");
        Assert.Equal(1, hit.GetComponentInChildren<UnityEngine.VFX.VisualEffect>().playCount);

        // The building beside level 0's camp: walking in hides its exterior.
        Player.instance.transform.position = new Vector3(8, 0, 4);
        // Movement X is still held at 1 from the step test above, so the player walks on from (8,
        // 0, 4) for 1.5 s before it is released.
        g.Run("wait 1.5", "axis Movement X 0");
        Assert.False(Game.Find<Predio3ExteriorOff>().exterior.gameObject.activeSelf);
    }

    [Fact]
    public void CoinSumsRetreatWreckAndWin()
    {
        var g = Match(delay: 1);
        // One wire is near level 0's dynamite and one is at the origin; the blast when the level
        // ends removes only the near one.
        ConstrucaoInstance near = Built(0, -5, 10.5f), far = Built(0, 0, 0);
        // Read before any Run, while barricadas[0] still exists; the explosion is later found at
        // exactly this position.
        Vector3 dynamite = O.levels[0].barricadas[0].transform.position;
        g.Run("wait 2.5");
        Kill(g, 2);
        // Clearing level 0 pays 200 level coins, and no wave is counted as survived yet.
        Assert.Equal(200, O.levelsCoin);
        Assert.Equal(0, O.wavesSurvived);
        BarricadaDeFase left = Assert.Single(O.levels[0].barricadas);
        Assert.Equal(50, left.hp);
        Assert.True(near == null);
        Assert.False(far == null);
        Assert.Equal(dynamite, Engine.Objects.Single(o => o.name == "Explosao(Clone)").transform.position);

        // The retreat counts a wave survived but pays no wave coins; clearing the later levels
        // brings wave coins to 2 and then 4.
        g.Run("axis Movement Y -1", "wait 2.5", "axis Movement Y 0", "wait 0.2");
        Assert.Equal(1, O.wavesSurvived);
        Assert.Equal(0, O.wavesCoin);
        g.Run("wait 2");
        Kill(g, 2);
        Assert.Equal(2, O.wavesCoin);
        g.Run("wait 2");
        Kill(g, 3);
        Assert.Equal(4, O.wavesCoin);
        g.Run("wait 3");
        // Clearing the third level ends the game as a win (reason 3). That pays 600 level coins (3
        // × 200), and the total adds the zombie and wave coins plus a bonus of 20000, shown with a
        // plus sign.
        Assert.Equal(3, M.gameOverReason);
        Assert.True(M.finishedGame);
        Assert.Equal(600, M.levelsCoin);
        Assert.Equal((3, 4), (M.wavesSurvived, M.wavesCoin));
        Assert.Equal(M.zombiesCoin + M.wavesCoin + 600 + 20000, M.totalCoin);
        Assert.Equal("+" + M.totalCoin, Game.Find<GameUI>().totalCoinWin.text);
        // Winning sets levelUnlocked to 1, and declining the rewarded ad pays the total once.
        Assert.Equal(1, Inv.Inventory.instance.levelUnlocked);
        Assert.True(Game.Find<GameUI>().winScreen.activeSelf);
        float coins = Inv.Inventory.instance.coins;
        g.Run("click winScreen/NotRewardPlayerEvent");
        Assert.Equal(coins + M.totalCoin, Inv.Inventory.instance.coins);
    }

    [Theory]
    [InlineData(ShowResult.Finished, 2)]
    [InlineData(ShowResult.Failed, 2)]
    [InlineData(ShowResult.Skipped, 1)]
    public void DeathTotalsHaveNoBonusAndTheAdDecidesThePay(ShowResult viewer, int times)
    {
        var g = Match();
        // The ad command sets how the next ad ends before the match is played.
        g.Run("ad " + viewer);
        Zombie(-8, 20);
        Zombie(3, 4);
        // One kill and a death give a total of 10 with no win bonus. Per the data rows, Finished
        // and Failed pay 20, Skipped pays 10, and a second click pays nothing more.
        g.Run("call ZombieStats.Dano 1000", "wait 1");
        P.hp = 1;
        g.Run("wait 4");
        Assert.False(M.finishedGame);
        Assert.Equal(10, M.totalCoin);
        float coins = Inv.Inventory.instance.coins;
        g.Run("click RewardButton");
        Assert.Equal(coins + 10 * times, Inv.Inventory.instance.coins);
        g.Run("click RewardButton");
        Assert.Equal(coins + 10 * times, Inv.Inventory.instance.coins);
    }

    [Fact]
    public void ConstructionCostClippingAndCancel()
    {
        var g = Match();
        g.Run("wait 0.1");
        // At 150 materials construction 2 is refused and construction 1 is allowed; its preview, a
        // bear trap, is tested next.
        P.materials = 150;
        g.Run("call Construcoes.ModoConstrucao 2");
        Assert.False(Construcoes.instance.modoConstrucao);
        g.Run("call Construcoes.ModoConstrucao 1");
        Assert.True(Construcoes.instance.modoConstrucao);

        // Over the player the preview clips: red, and discarded on release.
        g.Run(Mouse(new Vector3(0, 0, 4), "down"), "wait 0.05");
        // The point (0, 0, 4) is where the player stands, and materials stay at 150 after the
        // discard, so a clipped preview costs nothing.
        var trap = Game.Find<BearTrap>();
        Assert.Same(Construcoes.instance.instancingErrorMaterial, trap.GetComponent<Renderer>().material);
        g.Run(Mouse(new Vector3(0, 0, 4), "up"), "wait 0.05");
        Assert.True(trap == null);
        Assert.Equal(150, P.materials);

        // Releasing the mouse after the pointer has entered the cancel button drops the barbed
        // wire preview: nothing is built, no confirmation is pending, and nothing is spent.
        g.Run("call Construcoes.ModoConstrucao 0", Mouse(new Vector3(0, 0, -3), "down"), "wait 0.05", "call CancelarConstrucao.OnPointerEnter 0,0", "mouse 0 0 up", "wait 0.05");
        Assert.Equal(0, Count<ConstrucaoInstance>());
        Assert.False(Construcoes.instance.modoConfirmar);
        Assert.Equal(150, P.materials);
    }

    [Fact]
    public void TrapSnapsOnceAtATimeAndMineBlowsOnce()
    {
        var g = Match();
        // Two zombies stand on one trap, and their hp sum of 150 is 50 + 100, so only one was
        // bitten and one use is counted.
        var trap = Built(1, -6, 20).GetComponent<BearTrap>();
        ZombieStats a = Zombie(-6, 20), b = Zombie(-6, 20);
        g.Run("wait 0.05");
        Assert.Equal(150, a.hp + b.hp);
        Assert.Equal(1, trap.uses);
        // After 2.5 s the trap is open again. With uses set to 2, the next bite takes 50 and the
        // trap is gone 0.6 s later.
        g.Run("wait 2.5");
        trap.uses = 2;
        ZombieStats c = Zombie(-6, 20);
        g.Run("wait 0.05");
        Assert.Equal(50, c.hp);
        g.Run("wait 0.6");
        Assert.True(trap == null);

        var mine = Built(2, 6, 20).GetComponent<Mina>();
        var preview = Scenes.Constructions()[2].prefab;
        // Raw Instantiate keeps the prefab's preview mode, unlike Built, so this mine stays
        // undetonated even with a zombie on it.
        var placing = UnityEngine.Object.Instantiate(preview, new Vector3(14, 0, 20), Quaternion.identity).GetComponent<Mina>();
        Zombie(6, 20);
        ZombieStats late = Zombie(14, 20);
        g.Run("wait 0.2");
        Assert.True(mine.detonated);
        Assert.False(placing.detonated);
        Assert.Equal(1, O.zumbisMortos);
        // Moved onto the spent mine, the late zombie keeps all 100 hp: the mine blows only once.
        late.transform.position = new Vector3(6, 0, 20);
        g.Run("wait 0.05");
        Assert.Equal(100, late.hp);
    }
}
