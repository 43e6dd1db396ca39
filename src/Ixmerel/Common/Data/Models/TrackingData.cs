/*
 * Serializable usage statistics stored as JSON in PlayerPrefs under tracking_data: install and
 * last-login times, login counts, ad counters, and running averages of session length and sessions
 * per day. The Process methods only change fields in memory and do not write to PlayerPrefs.
 * ProcessNewLogin groups logins into days by dividing timestamps by MILLISECONDS_IN_A_DAY, which
 * treats them as milliseconds. ProcessSessionEnd measures the session from lastLogin, so it relies
 * on ProcessNewLogin having run when the session began.
 */
using System;
using Ixmerel.Common.Utils;
using UnityEngine;

namespace Ixmerel.Common.Data.Models
{
    [System.Serializable]
    public class TrackingData
    {
        /// <summary>
        /// Static rather than const, so JsonUtility does not serialize it; 86,400,000 is 24 × 60 ×
        /// 60 × 1000.
        /// </summary>
        public static long MILLISECONDS_IN_A_DAY = 86400000;

        public const string storageKey = "tracking_data";

        public long installDate;
        public long lastLogin;
        public long payConversionDate;
        public long roiDate;

        public int totalUniqueLoginDays;
        public int loginCountAllTime;
        public int loginCountLastDay;

        public int totalRewardedAdsWatched;
        public int totalBannersShown;
        public int totalInterstitialAdsWatched;
        public float averageSessionLength;
        public float averageSessionCountPerDay;

        public TrackingData()
        {
        }

        public TrackingData(long installDate)
        {
            this.installDate = installDate;
            this.lastLogin = installDate;
            // Minus one marks payConversionDate and roiDate as not yet set; no method here assigns
            // them.
            this.payConversionDate = -1;
            this.roiDate = -1;
            this.totalUniqueLoginDays = 0;
            this.loginCountAllTime = 0;
            this.loginCountLastDay = 0;
            this.totalRewardedAdsWatched = 0;
            this.totalBannersShown = 0;
            this.totalInterstitialAdsWatched = 0;
            // The average starts at 1 with zero days, so the first ProcessNewLogin, where
            // lastLogin still equals installDate, takes the new-day branch: (1 × 0 + 1) / 1 = 1.
            this.averageSessionCountPerDay = 1f;
            this.averageSessionLength = 0f;
        }


        public void ProcessSessionEnd()
        {
            long sessionLength = DateTime.Now.ToTimestamp() - this.lastLogin;
            // Incremental mean over loginCountAllTime sessions: an average of 60 over 2 sessions
            // plus a new length of 90 at count 3 gives (60 × 2 + 90) / 3 = 70. The arithmetic is
            // done in float, so a count of 0 yields infinity or NaN rather than an exception.
            averageSessionLength = ((this.averageSessionLength * (this.loginCountAllTime - 1)) + sessionLength) / this.loginCountAllTime;
        }

        public void ProcessBannerAdWatched()
        {
            this.totalBannersShown++;
        }

        public void ProcessRewardedAdWatched()
        {
            this.totalRewardedAdsWatched++;
        }

        public void ProcessInterstitialAdWatched()
        {
            this.totalInterstitialAdsWatched++;
        }

        public void ProcessNewLogin()
        {
            this.loginCountAllTime++;

            // Integer division puts timestamps into whole-day buckets; two logins count as the
            // same day only when they land in the same bucket, not whenever they are under 24
            // hours apart.
            long lastDay = (this.lastLogin / MILLISECONDS_IN_A_DAY);
            long currentday = (DateTime.Now.ToTimestamp() / MILLISECONDS_IN_A_DAY);

            // The installDate test makes the very first login count as a new day even though it
            // falls on the install day.
            if (currentday > lastDay || this.lastLogin == this.installDate)
            {
                // Adds a day with one session to the mean: an average of 2 over 3 days becomes (2
                // × 3 + 1) / 4 = 1.75.
                averageSessionCountPerDay = ((averageSessionCountPerDay * this.totalUniqueLoginDays) + 1f) / (this.totalUniqueLoginDays + 1);
                this.totalUniqueLoginDays++;
                this.loginCountLastDay = 1;
            }
            else
            {
                // A same-day login adds one session to the current day without adding a day: 1.75
                // over 4 days becomes (1.75 × 4 + 1) / 4 = 2.
                averageSessionCountPerDay = ((averageSessionCountPerDay * this.totalUniqueLoginDays) + 1f) / this.totalUniqueLoginDays;
                this.loginCountLastDay++;
            }

            // Set only after the day comparison, so that comparison uses the previous login time.
            this.lastLogin = DateTime.Now.ToTimestamp();
        }

        public void LogReport()
        {
            Debug.Log("installDate: " + installDate);
            Debug.Log("lastLogin: " + lastLogin);
            Debug.Log("payConversionDate: " + payConversionDate);
            Debug.Log("roiDate: " + roiDate);
            Debug.Log("totalUniqueLoginDays: " + totalUniqueLoginDays);
            Debug.Log("loginCountAllTime: " + loginCountAllTime);
            Debug.Log("loginCountLastDay: " + loginCountLastDay);
            Debug.Log("totalRewardedAdsWatched: " + totalRewardedAdsWatched);
            Debug.Log("totalBannersShown: " + totalBannersShown);
            Debug.Log("totalInterstitialAdsWatched: " + totalInterstitialAdsWatched);
            Debug.Log("averageSessionCountPerDay: " + averageSessionCountPerDay);
            Debug.Log("averageSessionLength: " + averageSessionLength);
        }

        public static void StoreDefaultData()
        {
            TrackingData trackingData = new TrackingData(DateTime.Now.ToTimestamp());
            string dataJson = JsonUtility.ToJson(trackingData);
            PlayerPrefs.SetString(storageKey, dataJson);
        }
    }
}
