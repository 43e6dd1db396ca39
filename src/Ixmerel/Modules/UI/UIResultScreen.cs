/*
 * Runs the end-of-level result screen: it shows the score and best score, may offer a rewarded ad
 * that multiplies the level reward, collects the reward, may show an interstitial ad, and returns
 * to the main menu. Show sets the flags for each showing and picks which buttons appear. The
 * reject path and the dismissed path of the rewarded ad both end in CollectReward and then
 * AfterCollect, which decides on the interstitial. ReturnToMainMenu ends the flow, either directly
 * or after the interstitial is dismissed, and it advances the level when the level was passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Data;

namespace Ixmerel.Modules.UI
{
    public class UIResultScreen : MonoBehaviour
    {
        [SerializeField]
        private Text scoreText;

        [SerializeField]
        private string scorePrefixTextSuccess;

        [SerializeField]
        private string scorePrefixTextFail;

        [SerializeField]
        private string scoreSuffixTextSuccess;

        [SerializeField]
        private string scoreSuffixTextFail;

        [SerializeField]
        private Text bestScoreText;

        [SerializeField]
        private string bestScorePrefixText;

        [SerializeField]
        private string bestScoreSuffixText;

        [SerializeField]
        private Text rejectOfferButtonText;

        [SerializeField]
        private Text adWatchButtonText;

        [SerializeField]
        private Text continueButtonText;

        [SerializeField]
        private Button rejectOfferButton;

        [SerializeField]
        private Button adWatchButton;

        [SerializeField]
        private Button continueButton;

        [SerializeField]
        private Transform rewardContainer;

        public Transform RewardContainer
        {
            get { return rewardContainer; }
        }

        /// <summary>
        /// Counts result screens closed without any rewarded ad. It persists across showings and
        /// sets how often interstitials appear.
        /// </summary>
        private int interstitialCounter;

        /// <summary>
        /// Set from Show's success flag; only a passed level advances the saved level number in
        /// ReturnToMainMenu.
        /// </summary>
        private bool levelPassed;

        /// <summary>
        /// True when a rewarded ad was watched earlier (passed into Show) or during this screen;
        /// such a run neither counts towards an interstitial nor shows one.
        /// </summary>
        private bool continueRetryRewardedWatched;

        /// <summary>
        /// Records whether the reward callback has already run, so the dismiss handler knows
        /// whether the reward subscription is still in place.
        /// </summary>
        private bool rewardDoubled;

        public void Show(int score, int bestScore, string adWatchButtonText, string rejectOfferButtonText, string continueButtonText, bool success, bool rewardedWatched, bool skip)
        {
            levelPassed = success;
            rewardDoubled = false;

            continueRetryRewardedWatched = rewardedWatched;

            if (success)
            {
                scoreText.text = scorePrefixTextSuccess + score.ToString() + scoreSuffixTextSuccess;
            }
            else
            {
                scoreText.text = scorePrefixTextFail + score.ToString() + scoreSuffixTextFail;
            }

            bestScoreText.text = bestScorePrefixText + bestScore.ToString() + bestScoreSuffixText;

            this.rejectOfferButtonText.text = rejectOfferButtonText;

            this.adWatchButtonText.text = adWatchButtonText;

            this.continueButtonText.text = continueButtonText;

            rejectOfferButton.interactable = true;
            adWatchButton.interactable = true;
            continueButton.interactable = true;


            // The ad offer appears only for a passed level when a rewarded ad is ready; otherwise
            // only the continue button is visible.
            if (success && AdmobManager.Instance.RewardedAdReadyToShow())
            {
                continueButton.gameObject.SetActive(false);
                adWatchButton.gameObject.SetActive(true);
                rejectOfferButton.gameObject.SetActive(true);
            }
            else
            {
                continueButton.gameObject.SetActive(true);
                adWatchButton.gameObject.SetActive(false);
                rejectOfferButton.gameObject.SetActive(false);
            }


            // With skip set, the screen is never activated and the reward is collected at once, as
            // if the offer had been rejected.
            if (skip)
            {
                OnRejectOfferButtonClicked();
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        public void OnAdWatchButtonClicked()
        {
            // The buttons are disabled so the ad flow cannot start twice or race a reject click.
            rejectOfferButton.interactable = false;
            adWatchButton.interactable = false;
            continueButton.interactable = false;
            AdmobManager.Instance.SubscribeRewardedAdRewarded(HandleOnRewardedAdRewarded);
            AdmobManager.Instance.SubscribeRewardedAdDismissed(HandleOnRewardedAdDismissed);

            AdmobManager.Instance.ShowRewardedAd("ExtraCoin");

            Debug.Log("Result Screen: Show Rewarded Ad");
        }

        void HandleOnRewardedAdDismissed(string context)
        {
            OnRewardedAdDismissed();
        }

        void HandleOnRewardedAdRewarded(string context)
        {
            OnRewardedAdWatched();
        }

        public void OnRejectOfferButtonClicked()
        {
            Debug.Log("Result Screen: Rewarded Ad offer rejected");

            rejectOfferButton.interactable = false;
            adWatchButton.interactable = false;
            continueButton.interactable = false;

            CollectReward();
            AfterCollect(continueRetryRewardedWatched);
        }

        private void OnRewardedAdWatched()
        {
            Debug.Log("Result Screen: Rewarded Ad watched");

            // The multiplier comes from the mod settings; for example, 2 turns a reward of 50 into
            // 100. Only the reward subscription is dropped here, because the dismissed callback
            // still has to arrive and finish the flow.
            int factor = GameManager.Instance.GameModManager.GetSettings().GetRewardMultiplierAfterAdWatch();
            GameManager.Instance.UIManager.MultiplyReward(factor);

            AdmobManager.Instance.UnsubscribeRewardedAdRewarded(HandleOnRewardedAdRewarded);

            continueRetryRewardedWatched = true;
            rewardDoubled = true;
        }

        private void OnRewardedAdDismissed()
        {
            Debug.Log("Result Screen: Rewarded Ad dismissed");

            AdmobManager.Instance.UnsubscribeRewardedAdDismissed(HandleOnRewardedAdDismissed);
            
            // If the ad was dismissed without a reward, the reward subscription is still active
            // and is removed here; otherwise OnRewardedAdWatched has already removed it.
            if (!rewardDoubled)
            {
                AdmobManager.Instance.UnsubscribeRewardedAdRewarded(HandleOnRewardedAdRewarded);
            }
         
            CollectReward();
            AfterCollect(continueRetryRewardedWatched);
        }

        private void CollectReward()
        {
            Debug.Log("Result Screen: Reward Collected");
            GameManager.Instance.UIManager.CollectReward();
        }

        public IEnumerator PlayCollectSound()
        {
            yield return null;
        }

        private void AfterCollect(bool rewardedWatched)
        {
            if (!rewardedWatched)
            {
                // For example, with a frequency of 3 the first and second plain results skip the
                // interstitial and the third shows it, if one is ready.
                interstitialCounter++;
            }

            // This value must be positive, because the modulus below divides by it.
            int modulus = GameManager.Instance.GameModManager.GetSettings().GetInterstitialAdFrequency();

            if (interstitialCounter % modulus == 0 && !rewardedWatched && AdmobManager.Instance.InterstitialAdReadyToShow())
            {
                // The flow pauses here until the interstitial's dismissed callback returns to the
                // main menu.
                AdmobManager.Instance.SubscribeInterstitialAdDismissed(HandleOnInterstitialAdDismissed);
                AdmobManager.Instance.ShowInterstitialAd();
                Debug.Log("Result Screen: Show Interstitial ad");
            }
            else
            {
                Debug.Log("Result Screen: Skip Interstitial ad showing");
                ReturnToMainMenu();
            }
        }

        private void HandleOnInterstitialAdDismissed(bool success)
        {
            OnInterstitialAdWatched(false);
            Debug.Log("Result Screen: skipped interstitial ad");
        }

        private void HandleOnInterstitialAdFinished(bool success)
        {
            OnInterstitialAdWatched(true);
            Debug.Log("Result Screen: Finished wathcing interstitial ad");
        }

        private void OnInterstitialAdWatched(bool success)
        {
            AdmobManager.Instance.UnsubscribeInterstitialAdDismissed(HandleOnInterstitialAdDismissed);
            ReturnToMainMenu();
        }

        private void ReturnToMainMenu()
        {
            if (levelPassed)
            {
                Debug.Log("Result Screen: Level Passed");
                // The event is sent before the increment, so its payload carries the level just
                // passed, followed by the amount of currency 1.
                GameManager.Instance.GameEventManager.DispatchGameEvent(GameEventType.OnLevelPassed, new string[] { GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel.ToString(), GameManager.Instance.DataManager.GetCurrency().Data.GetCurrencyByID(1).amount.ToString() });
                
                GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel++;
                GameManager.Instance.DataManager.GetPlayerData().SaveData();
                // Saving and then requesting the data pushes the new level to data listeners such
                // as the level progress display.
                GameManager.Instance.DataManager.GetPlayerData().RequestData();
            }

            Debug.Log("Result Screen: Going back to main menu");
            gameObject.SetActive(false);
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.MainMenu);
        }
    }
}
