using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public static partial class Scenes
{
    // Project assets, shared by every scene as Unity's assets are: built once.
    static List<Arma> weapons;
    static List<Construcao> constructions;
    static GameObject bala, muzzleFlash;

    /// <summary>The game's weapons: a handgun, a shotgun with pellets, a burst rifle and an explosive launcher.</summary>
    public static List<Arma> Weapons()
    {
        if (weapons != null) return weapons;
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
            go.AddComponent<Rigidbody>().useGravity = false;
            Box(go, Vector3.one * 0.1f);
            Bullet b = go.AddComponent<Bullet>();
            b.hitTargets = Mask("Enemy");
            b.hitOnlyThis = Mask("Wall", "Ground");
            b.particleSmoke = Effect("particleSmoke");
            b.particleBlood = Effect("particleBlood");
            if (!explosive) return;
            b.explosive = true;
            b.explosionDamage = 100;
            b.explosionReach = 4;
            b.explosionCollider = Box(Obj("explosionCollider", go.transform), Vector3.one * 8, true);
            b.explosionCollider.enabled = false;
            b.particleExplosion = Effect("particleExplosion");
            b.explosionClips = new List<AudioClip> { Silent(1) };
            b.empty = Prefab("empty", e => { });
            b.audioSourcePrefabe = Prefab("audioSource", s => Source(s));
        });
    }

    /// <summary>A placeholder effect that plays its VisualEffect when it appears.</summary>
    static GameObject Effect(string name)
    {
        return Prefab(name, go =>
        {
            GameObject particle = Obj("particle", go.transform);
            particle.SetActive(false);
            go.AddComponent<PlayParticle>().particle = particle.AddComponent<VisualEffect>();
        });
    }

    /// <summary>The saved inventory (kept across scenes): two weapons and three constructions owned and equipped.</summary>
    static Inv.Inventory Inventory()
    {
        var inventory = Obj("Inventory").AddComponent<Inv.Inventory>();
        int[] weaponPrices = { 0, 500, 1500, 3000 };
        int[] constructionPrices = { 0, 0, 0, 2000 };
        foreach (Arma arma in Weapons())
        {
            var item = new Inv.ArmasItem { arma = arma, price = weaponPrices[arma.index] };
            if (arma.index < 2) { item.status = Inv.Inventory.ItemStatus.equiped; item.equipedSlot = arma.index + 1; }
            inventory.armas.Add(item);
        }
        foreach (Construcao construcao in Constructions())
        {
            var item = new Inv.ConstructionItem { construcao = construcao, price = constructionPrices[construcao.index] };
            if (construcao.index < 3) { item.status = Inv.Inventory.ItemStatus.equiped; item.equipedSlot = construcao.index + 1; }
            inventory.construcoes.Add(item);
        }
        return inventory;
    }

    /// <summary>The four defences: barbed wire, bear trap, mine and turret.</summary>
    public static List<Construcao> Constructions()
    {
        if (constructions != null) return constructions;
        constructions = new List<Construcao>
        {
            Construction(0, "Arame farpado", 100),
            Construction(1, "Armadilha", 150),
            Construction(2, "Mina", 200),
            Construction(3, "Torreta", 400),
        };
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
            m.explosiontrigger = Box(go, new Vector3(6, 2, 6), true, new Vector3(0, 1, 0));
            m.explosiontrigger.enabled = false;
            m.explosionSource = Source(go, Silent(1));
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
            torreta.layer = Layer("Ignore Raycast");
            Turret t = torreta.AddComponent<Turret>();
            t.smart = true;
            t.bulletPrefab = bala;
            t.fireRate = 300;
            t.Damage = 25;
            t.bulletVelocity = 60;
            t.burstRate = 60;
            t.shootSounds = new List<AudioClip> { Silent(0.2f) };
            t.muzzleFlash = muzzleFlash;
            t.gunSource = Source(torreta);
            t.instance = go.GetComponent<ConstrucaoInstance>();
            t.colliderT = Box(torreta, new Vector3(16, 2, 16), true, new Vector3(0, 1, 0));
            t.bussola = Obj("bussola", torreta.transform).transform;
            t.gimbal = Obj("gimbal", torreta.transform).transform;
            t.nozzle = Obj("nozzle", t.gimbal, new Vector3(0, 1, 0.6f)).transform;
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
            go.layer = Layer("Construction");
            go.AddComponent<MeshRenderer>().material = Mat(name);
            Box(go, new Vector3(1.5f, 1, 1.5f), true, new Vector3(0, 0.5f, 0));
            go.AddComponent<ConstrucaoInstance>().hasCollision = hasCollision;
            build(go);
        });
    }
}
