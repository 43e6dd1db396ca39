/*
 * Serializable public profile holding a player name, a country code and a data-collection flag,
 * stored as JSON in PlayerPrefs under public_account_data.
 */
using UnityEngine;


namespace Ixmerel.Common.Data.Models
{
    [System.Serializable]
    public class PublicAccountData
    {
        public string playerName;
        public string countryCode;
        public bool collectData;

        public const string storageKey = "public_account_data";
        
        public PublicAccountData()
        {
        }

        public PublicAccountData(string playerName, string countryCode, bool collectData)
        {
            this.playerName = playerName;
            this.countryCode = countryCode;
            this.collectData = collectData;
        }

        public static void StoreDefaultData()
        {
            // Overwrites the key with name default player, country UK and collectData true,
            // discarding whatever profile was saved before.
            PublicAccountData publicAccountData = new PublicAccountData("default player", "UK", true);

            string dataJson = JsonUtility.ToJson(publicAccountData);
            PlayerPrefs.SetString(storageKey, dataJson);
        }
    }
}
