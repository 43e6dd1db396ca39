/*
 * Data module configured with IDataSettings through IModule that returns GameData wrappers for
 * public account, private account, currency, inventory, tracking and player data.
 */
using UnityEngine;
using Ixmerel.Common.Data;

using Ixmerel.Common.Data.Models;

namespace Ixmerel.Common.Interfaces
{
    public interface IDataManager : IModule<IDataSettings>
    {
        GameData<PublicAccountData> GetPublicAccount();
        GameData<PrivateAccountData> GetPrivateAccount();
        GameData<CurrencyData> GetCurrency();
        GameData<InventoryData> GetInventory();
        GameData<TrackingData> GetTracking();
        GameData<PlayerData> GetPlayerData();
    }
}
