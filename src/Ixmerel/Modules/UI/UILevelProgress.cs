/*
 * Shows the player's current and next level numbers and a progress bar fill. Player data loads
 * update the level texts, and OnLevelProgress game events set the bar's fill from the first value
 * in their payload. The component also subscribes to level-passed events and game state changes,
 * and OnDestroy removes all four subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Data;

namespace Ixmerel.Modules.UI
{
    public class UILevelProgress : MonoBehaviour
    {
        [SerializeField]
        private Image levelProgressFG;

        [SerializeField]
        private Text currentLevelText;

        [SerializeField]
        private Text nextLevelText;

        void Start()
        {
            // The listener is added before the request, so the first load updates the texts.
            GameManager.Instance.DataManager.GetPlayerData().SubscribeDataLoadedListener(OnPlayerDataLoaded);
            GameManager.Instance.DataManager.GetPlayerData().RequestData();

            GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelProgress, OnLevelProgress);
            GameManager.Instance.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelPassed, OnLevelPassed);

            GameManager.Instance.GameStateManager.SubscribeStateChange(OnGameStateChanged);

        }

        void OnDestroy()
        {
            GameManager.Instance.DataManager.GetPlayerData().UnsubscribeDataLoadedListener(OnPlayerDataLoaded);
            GameManager.Instance.GameEventManager.UnsubscribeGameEvent(GameEventType.OnLevelProgress, OnLevelProgress);
            GameManager.Instance.GameEventManager.UnsubscribeGameEvent(GameEventType.OnLevelPassed, OnLevelPassed);
            GameManager.Instance.GameStateManager.UnsubscribeStateChange(OnGameStateChanged);
        }

        private void OnGameStateChanged(GameState newState)
        {
        }

        public void OnPlayerDataLoaded(PlayerData data)
        {
            currentLevelText.text = data.currentLevel.ToString();
            // The next level is shown as the current level plus one; for example, level 7 shows 7
            // and 8.
            nextLevelText.text = (data.currentLevel + 1).ToString();
        }

        public void OnLevelProgress(string[] eventData) {
            // Expects eventData[0] to be a number that float.Parse can read in the current
            // culture, such as "0.4" for a 40% fill; other text throws FormatException.
            float fillAmount = float.Parse(eventData[0]);
            Debug.Log("Set TO: " + fillAmount);
            levelProgressFG.fillAmount = fillAmount;
        }

        private void OnLevelPassed(string[] eventData)
        {
        }
    }
}
