using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // Project assets, shared by every scene as Unity's assets are: built once.
    static List<Arma> weapons;
    static List<Construcao> constructions;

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
        weapons[1].pellets = 8;
        weapons[2].burstFire = true;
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
        return a;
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
}
