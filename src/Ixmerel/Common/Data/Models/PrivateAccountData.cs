/*
 * Serializable account model holding an email address, stored as JSON in PlayerPrefs under
 * private_account_data.
 */
using UnityEngine;


namespace Ixmerel.Common.Data.Models
{
    [System.Serializable]
    public class PrivateAccountData
    {       
        public const string storageKey = "private_account_data";

        public string email;
        
        public PrivateAccountData()
        { 
        }

        public PrivateAccountData(string email)
        {
            this.email = email;
        }
        
        
        public static void StoreDefaultData()
        {
            // The default holds no address and replaces any address already saved under the key.
            PrivateAccountData privateAccountData = new PrivateAccountData(string.Empty);
            
            string dataJson = JsonUtility.ToJson(privateAccountData);
            PlayerPrefs.SetString(storageKey, dataJson);
        }
    }
}
