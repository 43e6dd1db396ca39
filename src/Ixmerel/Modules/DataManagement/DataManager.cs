/*
 * Keeps one GameData wrapper per saved model and fills them at start. Initialize first stores each
 * model's default data when PlayerPrefs has nothing under that model's key, and only then asks
 * every wrapper to request its data. The getters return the fields built at construction, so
 * Initialize must run before any caller reads their data.
 */
using Ixmerel.Common.Data;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.DataManagement
{
    /// <summary>
    /// One GameData per model, under the model's storage key.
    /// </summary>
    public class DataManager : IDataManager
    {
        /// <summary>
        /// This is kept only to hand back from GetSettings; GameManager passes null, so it stays
        /// null.
        /// </summary>
        private IDataSettings settings;

        /// <summary>
        /// Each wrapper is built with its model's storage key, the same key that Initialize probes
        /// in PlayerPrefs.
        /// </summary>
        private GameData<PublicAccountData> publicAccount = new GameData<PublicAccountData>(PublicAccountData.storageKey);
        private GameData<PrivateAccountData> privateAccount = new GameData<PrivateAccountData>(PrivateAccountData.storageKey);
        private GameData<CurrencyData> currency = new GameData<CurrencyData>(CurrencyData.storageKey);
        private GameData<InventoryData> inventory = new GameData<InventoryData>(InventoryData.storageKey);
        private GameData<TrackingData> tracking = new GameData<TrackingData>(TrackingData.storageKey);
        private GameData<PlayerData> playerData = new GameData<PlayerData>(PlayerData.storageKey);

        /// <summary>
        /// A model never saved before gets its default data first; then every model is loaded, so
        /// Data is set before any Start reads it.
        /// </summary>
        public void Initialize(IDataSettings settings)
        {
            this.settings = settings;

            // Defaults are stored only when the key is absent, so an existing save under that key
            // is left as is, while a fresh install gets defaults for all six models.
            if (!PlayerPrefs.HasKey(PublicAccountData.storageKey))
            {
                PublicAccountData.StoreDefaultData();
            }
            if (!PlayerPrefs.HasKey(PrivateAccountData.storageKey))
            {
                PrivateAccountData.StoreDefaultData();
            }
            if (!PlayerPrefs.HasKey(CurrencyData.storageKey))
            {
                CurrencyData.StoreDefaultData();
            }
            if (!PlayerPrefs.HasKey(InventoryData.storageKey))
            {
                InventoryData.StoreDefaultData();
            }
            if (!PlayerPrefs.HasKey(TrackingData.storageKey))
            {
                TrackingData.StoreDefaultData();
            }
            if (!PlayerPrefs.HasKey(PlayerData.storageKey))
            {
                PlayerData.StoreDefaultData();
            }

            // Requests come after every default is stored, so each key is present by the time its
            // wrapper asks for it.
            publicAccount.RequestData();
            privateAccount.RequestData();
            currency.RequestData();
            inventory.RequestData();
            tracking.RequestData();
            playerData.RequestData();
        }

        /// <summary>
        /// There is nothing to do here, but GameManager still calls it along with the other
        /// modules.
        /// </summary>
        public void OnModulesLoaded()
        {
        }

        public IDataSettings GetSettings()
        {
            return settings;
        }

        public void Update(float deltaTime)
        {
        }

        /// <summary>
        /// Each getter returns the field created at construction. Calling one before Initialize
        /// gives a wrapper whose data has not been requested yet.
        /// </summary>
        public GameData<PublicAccountData> GetPublicAccount()
        {
            return publicAccount;
        }

        public GameData<PrivateAccountData> GetPrivateAccount()
        {
            return privateAccount;
        }

        public GameData<CurrencyData> GetCurrency()
        {
            return currency;
        }

        public GameData<InventoryData> GetInventory()
        {
            return inventory;
        }

        public GameData<TrackingData> GetTracking()
        {
            return tracking;
        }

        public GameData<PlayerData> GetPlayerData()
        {
            return playerData;
        }
    }
}
