using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Data.Models
{
    /// <summary>
    /// Container for ivnentory entries to be stored locally
    /// </summary>
    [System.Serializable]
    public class InventoryData
    {
        public const string storageKey = "inventory_data";

        public List<InventoryEntry> inventory;

        /// <summary>
        /// Private and not serialized, so it is rebuilt from inventory on the first lookup after
        /// loading.
        /// </summary>
        private Dictionary<int, InventoryEntry> inventoryCache;

        public InventoryData()
        {
        }

        public InventoryData(List<InventoryEntry> inventory)
        {
            this.inventory = inventory;
        }

        /// <summary>
        /// Overwrites the saved inventory with an empty list. A GameData that already holds this
        /// key keeps its copy until it reloads.
        /// </summary>
        public static void StoreDefaultData()
        {
            List<InventoryEntry> inventory = new List<InventoryEntry>();
            InventoryData newInv = new InventoryData(inventory);
            string dataJson = JsonUtility.ToJson(newInv);
            PlayerPrefs.SetString(storageKey, dataJson);
        }

        /// <summary>
        /// Find an entry in the inventory based on item id
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public InventoryEntry GetItemByID(int itemID)
        {
            // The cache is built once. A duplicate itemID throws here, and items appended to
            // inventory directly afterwards are not found.
            if (inventoryCache == null)
            {
                inventoryCache = new Dictionary<int, InventoryEntry>();
                foreach (InventoryEntry entry in inventory)
                {
                    inventoryCache.Add(entry.itemID, entry);
                }
            }

            if (inventoryCache.ContainsKey(itemID))
            {
                return inventoryCache[itemID];
            }

            return null;
        }

        /// <summary>
        /// Adds an amount of an item to a player's inventory
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="amount"></param>
        public void AddItem(int itemID, int amount)
        {
            InventoryEntry item = GetItemByID(itemID);

            if (item == null)
            {
                item = new InventoryEntry(itemID, amount);
                this.inventory.Add(item);
                // GetItemByID has just built the cache, so it is not null here.
                inventoryCache.Add(item.itemID, item);
            }
            else
            {
                // Unbounded: a negative amount reduces the count, possibly below zero.
                item.amount += amount;
            }
        }
    }

    /// <summary>   
    /// Container for item ID's and amounts for the inventory data
    /// </summary>
    [System.Serializable]
    public class InventoryEntry
    {
        /// <summary>
        /// These public fields are what JsonUtility saves for each item.
        /// </summary>
        public int itemID;
        public int amount;

        public InventoryEntry()
        {
        }

        public InventoryEntry(int itemID, int amount)
        {
            this.itemID = itemID;
            this.amount = amount;
        }
    }
}
