/*
 * Offers a second chance after a failed run: a countdown screen lets the player watch a rewarded
 * ad to continue. The game ends when the countdown runs out, when the offer is rejected, or when
 * no rewarded ad is ready. Show resets the state and starts the countdown coroutine. Choosing
 * retry stops the countdown, enters the ad break state and waits for the ad callbacks: a reward
 * followed by dismissal continues the game, and dismissal alone ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.ContentItems;

namespace Ixmerel.Modules.UI
{
    public class UIRetryScreen : MonoBehaviour
    {
        /// <summary>
        /// The starting number of seconds, kept so each countdown step can compute its fill
        /// fraction.
        /// </summary>
        int duration;

        /// <summary>
        /// Set by the reward callback and read when the ad is dismissed; Show clears it for each
        /// new offer.
        /// </summary>
        bool rewardGained;

        [SerializeField]
        Text scoreText;

        [SerializeField]
        string scorePrefixText;

        [SerializeField]
        string scoreSuffixText;

        [SerializeField]
        Text bestScoreText;

        [SerializeField]
        string bestScorePrefixText;

        [SerializeField]
        string bestScoreSuffixText;

        [SerializeField]
        Text retryButtonText;

        [SerializeField]
        Text rejectButtonText;

        [SerializeField]
        Text durationText;

        [SerializeField]
        Image durationFGImage;

        public void Show(int score, int bestScore, int duration, string retryButtonText, string rejectButtonText)
        {
            rewardGained = false;
            scoreText.text = scorePrefixText + score.ToString() + scoreSuffixText;
            bestScoreText.text = bestScorePrefixText + bestScore.ToString() + bestScoreSuffixText;
            this.retryButtonText.text = retryButtonText;
            this.rejectButtonText.text = rejectButtonText;
            this.duration = duration;
            durationText.text = duration.ToString();
            durationFGImage.fillAmount = 0f;

            // Without a ready rewarded ad, the screen is never shown and the game ends at once.
            if (AdmobManager.Instance.RewardedAdReadyToShow())
            {
                gameObject.SetActive(true);
                StartCoroutine(RetryCountdown(this.duration));
                Debug.Log("Retry Screen: Starting countdown..");
            }
            else
            {
                Debug.Log("Retry Screen: Rewarded Ad is not ready to show");
                EndGame();
            }
        }

        /// <summary>
        /// Recursive coroutine: each step shows timeLeft, waits one second and yields the next
        /// step. With a duration of 5, the fill goes 1.0, 0.8, 0.6, 0.4, 0.2, and the game ends
        /// after five seconds. A duration of 0 or less ends the game at once, without dividing.
        /// </summary>
        public IEnumerator RetryCountdown(int timeLeft)
        {
            if (timeLeft <= 0)
            {
                OnCountdownFinished();
                yield return null;
            }
            else
            {
                durationFGImage.fillAmount = (float)timeLeft / duration;
                durationText.text = timeLeft.ToString();
                yield return new WaitForSeconds(1);
                yield return RetryCountdown(timeLeft - 1);
            }
        }

        public void OnRejectButtonClicked()
        {
            Debug.Log("Retry Screen: Reject offer button clicked");
            if (gameObject.activeSelf)
            {
                StartCoroutine(PlayClickSound());
            }
            EndGame();
        }

        public IEnumerator PlayClickSound()
        {
            yield return null;
        }

        private void OnCountdownFinished()
        {
            EndGame();
        }

        private void ContinueGame()
        {
            Debug.Log("Retry Screen: Continue game");
            gameObject.SetActive(false);
            // Stops the countdown so it cannot end the game later.
            StopAllCoroutines();
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.CoreGame);
        }

        private void EndGame()
        {
            Debug.Log("Retry Screen: End game");
            gameObject.SetActive(false);
            StopAllCoroutines();
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.GameOver);
            // The state switches to GameOver before the controller is told that the level failed.
            GameController.Instance.OnLevelFailed();
        }

        public void OnRetryButtonClicked()
        {
            Debug.Log("Retry screen: Rewarded ad show..");

            gameObject.SetActive(false);
            // Stopping the countdown here keeps it from ending the game while the ad is on screen.
            StopAllCoroutines();
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.AdBreak);

            AdmobManager.Instance.SubscribeRewardedAdRewarded(HandleOnRewardedAdRewarded);
            AdmobManager.Instance.SubscribeRewardedAdDismissed(HandleOnRewardedAdDismissed);

            AdmobManager.Instance.ShowRewardedAd("ExtraLife");
        }

        void HandleOnRewardedAdRewarded(string context)
        {
            rewardGained = true;
            Debug.Log("Retry screen: second chance acquired");
        }

        /// <summary>
        /// The decision waits for dismissal, so a reward is used only if its callback arrives
        /// before the ad closes.
        /// </summary>
        void HandleOnRewardedAdDismissed(string context)
        {
            OnRewardedAdDismissed();
            Debug.Log("Retry screen dismiss second chance");
        }

        private void OnRewardedAdDismissed()
        {
            Debug.Log("Retry screen unsubscribe events");
            // Both handlers are removed before acting, so a later offer subscribes fresh without
            // duplicate callbacks.
            AdmobManager.Instance.UnsubscribeRewardedAdRewarded(HandleOnRewardedAdRewarded);
            AdmobManager.Instance.UnsubscribeRewardedAdDismissed(HandleOnRewardedAdDismissed);

            if (rewardGained)
            {
                ContinueGame();
            }
            else
            {
                EndGame();
            }
        }
    }
}
