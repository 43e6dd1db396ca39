/*
 * Serializable model for the player's currency balances, a list of ID and amount entries that
 * JsonUtility stores in PlayerPrefs under currency_data. StoreDefaultData overwrites that key with
 * three starting entries. Lookups go through a dictionary built lazily from the list on first use.
 * AddCurrency updates the list and that dictionary together so both stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Data.Models
{
    /// <summary>
    /// Contains list of currency entries to be stored locally
    /// </summary>
    [System.Serializable]
    public class CurrencyData
    {
        public const string storageKey = "currency_data";

        public List<CurrencyEntry> currencies;

        /// <summary>
        /// Private and not marked SerializeField, so JsonUtility neither saves nor restores it;
        /// after loading it is null and is rebuilt from currencies on the first lookup.
        /// </summary>
        private Dictionary<int, CurrencyEntry> currencyCache;

        public CurrencyData()
        {
        }

        public CurrencyData(List<CurrencyEntry> currencies)
        {
            this.currencies = currencies;
        }

        public static void StoreDefaultData()
        {
            List<CurrencyEntry> currencies = new List<CurrencyEntry>();

            // Entries are (ID, amount): ID 1 starts at 100, ID 2 at 10 and ID 3 at 1.
            currencies.Add(new CurrencyEntry(1, 100));
            currencies.Add(new CurrencyEntry(2, 10));
            currencies.Add(new CurrencyEntry(3, 1));

            CurrencyData newCurrencyData = new CurrencyData(currencies);
            string dataJson = JsonUtility.ToJson(newCurrencyData);
            // Replaces whatever balances were saved under the key.
            PlayerPrefs.SetString(storageKey, dataJson);
        }

        /// <summary>
        /// Find an entry in the currency list based on id
        /// </summary>
        /// <param name="currencyID"></param>
        /// <returns></returns>
        public CurrencyEntry GetCurrencyByID(int currencyID)
        {
            // Built only once, so entries added to currencies later by any route other than
            // AddCurrency are not found. A null list throws here, and a duplicate ID makes
            // Dictionary.Add throw.
            if (currencyCache == null)
            {
                currencyCache = new Dictionary<int, CurrencyEntry>();
                foreach (CurrencyEntry entry in currencies)
                {
                    currencyCache.Add(entry.currencyID, entry);
                }
            }

            if (currencyCache.ContainsKey(currencyID))
            {
                return currencyCache[currencyID];
            }

            return null;
        }

        /// <summary>
        /// Adds an amount of a currency to the player's currencies
        /// </summary>
        /// <param name="currencyID"></param>
        /// <param name="amount"></param>
        public void AddCurrency(int currencyID, int amount)
        {
            // Looking up first also ensures currencyCache exists before the new entry is added to
            // it.
            CurrencyEntry currency = GetCurrencyByID(currencyID);

            if (currency == null)
            {
                // An unknown ID gets a new entry with the given amount: AddCurrency(5, 20) with no
                // ID 5 adds (5, 20). A known ID adds to its amount, so ID 1 at 100 plus 20 becomes
                // 120; a negative amount subtracts with no floor.
                currency = new CurrencyEntry(currencyID, amount);
                this.currencies.Add(currency);
                currencyCache.Add(currency.currencyID, currency);
            }
            else
            {
                currency.amount += amount;
            }
        }
    }
}
