/*
 * Keeps the player's coins, unlocked level, ad setting and the bought and slot state of every
 * weapon and construction item, and writes everything through SaveSystem after each change. Awake
 * lets only the first instance live across scene loads and lays saved values over the items set in
 * the scene. Buying moves an item from notPurchased to notEquiped. Equipping first asks GetEquiped
 * which item already holds the slot, then Equip frees that item and marks the new one, so through
 * Equip each slot holds one equipped item per list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Inv
{
    [System.Serializable]
    public class Item
    {
        public int price;
        public Inventory.ItemStatus status;
        // 0 means the item is in no slot.
        public int equipedSlot;
    }

    [System.Serializable]
    public class ArmasItem : Item
    {
        public Arma arma;
    }

    [System.Serializable]
    public class ConstructionItem : Item
    {
        public Construcao construcao;
    }

    /// <summary>
    /// Persistent store of coins, unlocked level and bought items. The first instance survives
    /// scene loads and later copies destroy themselves.
    /// </summary>
    public class Inventory : MonoBehaviour
    {
        public static Inventory instance;

        public enum ItemStatus
        {
            notPurchased,
            notEquiped,
            equiped
        }

        public float coins;
        public int levelUnlocked;
        public bool showAds = true;
        public List<ArmasItem> armas;
        public List<ConstructionItem> construcoes;

        void Awake()
        {
            if (instance != null)
            {
                // A later copy returns before loading, so the save is read only once and the first
                // instance's state is kept.
                Destroy(this.gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            // Without a save the values set in the scene are kept.
            SaveData data = SaveSystem.LoadGame();
            if (data != null)
            {
                coins = data.coins;
                levelUnlocked = data.levelUnlocked;
                showAds = data.showAds;
                foreach (ArmasItem armasItem in armas)
                {
                    // Each item finds its row by arma.index. Column 0 is the status as an int in
                    // ItemStatus order and column 1 is the slot, so a row {2, 3} means equipped in
                    // slot 3.
                    armasItem.status = (ItemStatus)data.arma[armasItem.arma.index][0];
                    armasItem.equipedSlot = data.arma[armasItem.arma.index][1];
                }
                foreach (ConstructionItem construcaoItem in construcoes)
                {
                    construcaoItem.status = (ItemStatus)data.construcao[construcaoItem.construcao.index][0];
                    construcaoItem.equipedSlot = data.construcao[construcaoItem.construcao.index][1];
                }
            }
        }

        public void BuyItem(Item item)
        {
            // The balance is not checked here, so the caller must make sure coins cover the price.
            coins -= item.price;
            item.status = ItemStatus.notEquiped;
            SaveSystem.SaveGame(this);
        }

        public void EquipWeapon(int slot, ArmasItem item)
        {
            GetEquipedWeapon(slot, out ArmasItem anterior);
            Equip(slot, item, anterior);
        }

        public void EquipConstruction(int slot, ConstructionItem item)
        {
            GetEquipedConsruction(slot, out ConstructionItem anterior);
            Equip(slot, item, anterior);
        }

        // The item that held the slot before is left unequipped.
        void Equip(int slot, Item item, Item anterior)
        {
            // For example, with A equipped in slot 2, equipping B in slot 2 sets A to notEquiped
            // with slot 0 and B to equiped with slot 2. If B was already in slot 2, anterior is B
            // itself and it ends up equipped again.
            if (anterior != null)
            {
                anterior.status = ItemStatus.notEquiped;
                anterior.equipedSlot = 0;
            }
            item.status = ItemStatus.equiped;
            item.equipedSlot = slot;
            SaveSystem.SaveGame(this);
        }

        public bool GetEquipedWeapon(int slot, out ArmasItem item)
        {
            return GetEquiped(armas, slot, out item);
        }

        public bool GetEquipedConsruction(int slot, out ConstructionItem item)
        {
            return GetEquiped(construcoes, slot, out item);
        }

        static bool GetEquiped<T>(List<T> itens, int slot, out T item) where T : Item
        {
            // Only equipped items match, and the first in list order wins; when none matches, item
            // is null and the result is false.
            item = itens.Find(i => i.status == ItemStatus.equiped && i.equipedSlot == slot);
            return item != null;
        }

        public void UnequipItem(Item item)
        {
            item.status = ItemStatus.notEquiped;
            item.equipedSlot = 0;
            SaveSystem.SaveGame(this);
        }

        public void UnlockNoAds()
        {
            showAds = false;
            SaveSystem.SaveGame(this);
        }

        public void AddMoney(int valor)
        {
            coins += valor;
            SaveSystem.SaveGame(this);
        }
    }
}
