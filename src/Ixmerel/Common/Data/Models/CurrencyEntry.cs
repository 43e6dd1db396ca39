/*
 * Serializable pair of a currency ID and an amount; the two public fields are what JsonUtility
 * stores for each entry in a CurrencyData list.
 */
using UnityEngine;

namespace Ixmerel.Common.Data.Models
{
    /// <summary>
    /// Container for currency IDs and amount
    /// </summary>
    [System.Serializable]
    public class CurrencyEntry
    {
        public int currencyID;
        public int amount;

        public CurrencyEntry()
        {
        }
        
        public CurrencyEntry(int currencyID, int amount)
        {
            this.currencyID = currencyID;
            this.amount = amount;
        }
    }
}
