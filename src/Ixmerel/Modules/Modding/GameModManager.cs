/*
 * Indexes the settings' currency items by ItemID once, in Initialize, so each lookup is a
 * dictionary read. The tuning values stay on the settings and are reached through GetSettings.
 */
using System.Collections.Generic;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.Modding
{
    /// <summary>
    /// The game's tuning values and its currencies, looked up by ID.
    /// </summary>
    public class GameModManager : IGameModManager
    {
        private IGameModSettings settings;

        private Dictionary<int, CurrencyContentItem> currencyIDCache;

        public void Initialize(IGameModSettings settings)
        {
            this.settings = settings;
            currencyIDCache = new Dictionary<int, CurrencyContentItem>();
            foreach (CurrencyContentItem item in settings.GetSupportedCurrencies())
            {
                // Two items with the same ItemID make Add throw, which stops Initialize.
                currencyIDCache.Add(item.ItemID, item);
            }
        }

        public void OnModulesLoaded()
        {
        }

        public IGameModSettings GetSettings()
        {
            return settings;
        }

        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public CurrencyContentItem GetCurrencyItemByID(int currencyID)
        {
            // Callers must handle null. Calling this before Initialize throws, because the
            // dictionary does not exist yet.
            if (currencyIDCache.ContainsKey(currencyID))
            {
                return currencyIDCache[currencyID];
            }

            return null;
        }
    }
}
