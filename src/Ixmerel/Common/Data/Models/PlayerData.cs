/*
 * Serializable player progress and settings (best score, current level, sound and vibration
 * switches) that JsonUtility stores in PlayerPrefs under player_data. StoreDefaultData overwrites
 * that key with score 0, level 1 and both switches off.
 */
using UnityEngine;

namespace Ixmerel.Common.Data.Models
{
    [System.Serializable]
    public class PlayerData
    {
        public int bestScore;
        public int currentLevel;
        public bool isSoundOn;
        public bool isVibrationOn;

        /// <summary>
        /// Constants are not written to the JSON; only the four public fields are.
        /// </summary>
        public const string storageKey = "player_data";

        public PlayerData()
        {
        }

        public PlayerData(int bestScore, int currentLevel, bool isSoundOn, bool isVibrationOn)
        {
            this.bestScore = bestScore;
            this.currentLevel = currentLevel;
            this.isSoundOn = isSoundOn;
            this.isVibrationOn = isVibrationOn;
        }

        public static void StoreDefaultData()
        {
            PlayerData playerData = new PlayerData(0, 1, false, false);
            string dataJson = JsonUtility.ToJson(playerData);
            PlayerPrefs.SetString(storageKey, dataJson);
        }
    }
}
