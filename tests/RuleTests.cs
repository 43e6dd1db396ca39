/*
 * Checks game rules through a started game: the level progress bar, traffic speed, the city shown
 * per level, cycling over level configs, the retry and result screens, and ad request pacing. Most
 * facts begin with Play.Start or Play.StartAt and drive the game with direct calls, Program.Frames
 * or host commands through Play.Run. They then read UI texts, fills and visibility by object name.
 * Several facts depend on real time passing through the "wait" commands, such as the retry
 * countdown and the ad cool-offs.
 */
using System.Collections.Generic;
using System.Linq;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths the game's jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Reads GameController's private levels list by reflection through the Get extension.
    /// </summary>
    private static List<LevelConfig> Levels => (List<LevelConfig>)GameController.Instance.Get("levels");

    [Fact]
    public void TheProgressBarSeparatesSegmentsAndFillsFromASixthToFiveSixthsThenFull()
    {
        GameManager manager = Play.Start();
        DeliveryCarLevelProgressionUI bar = Object.FindObjectOfType<DeliveryCarLevelProgressionUI>();
        LevelConfig level = ScriptableObject.CreateInstance<LevelConfig>();
        // Three pickup points give three segments, so the container holds two separators, asserted
        // at x 200 and 400.
        level.pickupPoints = Enumerable.Repeat(new LevelConfig.TrackExtrasEntry(), 3).ToList();
        List<float> progress = new List<float>();
        manager.GameEventManager.SubscribeGameEvent(GameEventType.OnLevelProgress, data => progress.Add(float.Parse(data[0])));
        bar.Setup(level);
        Program.Frames(0.02f);
        Assert.Equal(new[] { 200f, 400f }, ((Transform)bar.Get("seperatorContainer")).Cast<Transform>().Select(t => ((RectTransform)t).anchoredPosition.x));

        bar.SetProgressBG(1);
        bar.IncrementSegmentFG();
        bar.IncrementSegmentFG();
        // After the background is set to 1 and two increments, the picked and delivered fills are
        // asserted at 0.3887 and 0.6113, which add up to 1.
        Assert.Equal(0.3887f, Play.Find<Image>("PickedFill").fillAmount, 4);
        Assert.Equal(0.6113f, Play.Find<Image>("DeliveredFill").fillAmount, 4);
        bar.FillAllSegments();
        Assert.Equal((1f, 1f), (Play.Find<Image>("PickedFill").fillAmount, Play.Find<Image>("DeliveredFill").fillAmount));
        // Each fill step also dispatches OnLevelProgress with the picked value, and the final full
        // fill sends 1.
        Assert.Equal(new[] { 0.3887f, 0.6113f, 1f }, progress.Select(p => (float)System.Math.Round(p, 4)));
    }

    [Theory]
    [InlineData(10, 3f)]
    [InlineData(16, 3.3f)]
    [InlineData(10000, 12f)]
    public void TrafficIsFasterPastLevelTenUpToFourTimes(int level, float speed)
    {
        Play.Start().DataManager.GetPlayerData().Data.currentLevel = level;
        EnemyCarController car = Object.Instantiate(Levels[0].enemyTracks[0].enemies[0].enemyPrefab).GetComponent<EnemyCarController>();
        Program.Frames(0.02f);
        Assert.Equal(speed, car.GetComponent<PathFollower>().speed, 3);
    }

    [Fact]
    public void TheCityChangesEveryFiveLevelsAndCycles()
    {
        var data = Play.Start().DataManager.GetPlayerData();
        data.Data.currentLevel = 12;
        data.RequestData();
        // The city text updates on RequestData. Cities change every five levels, so level 12 falls
        // in the block 11 to 15 and the next city comes at 16. Level 21 starts a block whose next
        // city is at 26.
        Assert.Equal(("LEVEL 12", "LAKEWOOD", "NEXT CITY ON LEVEL 16"), (Play.Find<Text>("Level").text, Play.Find<Text>("City").text, Play.Find<Text>("NextCity").text));
        data.Data.currentLevel = 21;
        data.RequestData();
        Assert.Equal(("SPRINGFIELD", "NEXT CITY ON LEVEL 26"), (Play.Find<Text>("City").text, Play.Find<Text>("NextCity").text));
    }

    [Fact]
    public void LevelsPastTheLastConfigCycleOverConfigsSixToTheLast()
    {
        int PickUps(int level)
        {
            Play.StartAt(level);
            Program.Frames(0.02f);
            return Object.FindObjectsOfType<PickUpPoint>().Length;
        }
        // With eight configs and cycling over the sixth to the last, levels 11 and 14 land on the
        // same config, both with one pickup point.
        Assert.Equal(new[] { 2, 1, 2, 1 }, new[] { 10, 11, 12, 14 }.Select(PickUps));
        Assert.Equal(8, Levels.Count);
    }

    [Fact]
    public void OnlyTheFirstFailurePastAThirdOfTheTrackOffersTheRetry()
    {
        Play.Start();
        // Tapping and holding 2 s leaves the car short of a third of the track, so the failure
        // goes straight back to MainMenu.
        Play.Run("tap 540 960", "hold 2");
        GameController.Instance.OnLevelFailed();
        Assert.Equal(GameState.MainMenu, Play.State);

        Play.Run("tap 540 960");
        // Past 0.35 of the track, the first failure offers the retry in AdBreak. A second failure
        // in a row returns to MainMenu.
        Play.HoldUntil(() => Play.Car.PathMovement.GetCurrentProgress() > 0.35f);
        GameController.Instance.OnLevelFailed();
        Assert.Equal(GameState.AdBreak, Play.State);
        Assert.True(Play.Shown("RetryButton"));
        GameController.Instance.OnLevelFailed();
        Assert.Equal(GameState.MainMenu, Play.State);
    }

    [Fact]
    public void TheRetryCountdownTicksEachSecondAndRejectingOrNoAdEndsTheGame()
    {
        IUIManager ui = Play.Start().UIManager;
        // Right after a start no rewarded ad is ready, so the retry screen is not shown. After the
        // 6 s wait one is.
        Assert.Contains("Rewarded Ad is not ready to show", Play.Output(() => ui.ShowRetryScreen(7)));
        Assert.False(Play.Shown("RetryButton"));

        Play.Run("wait 6");
        ui.ShowRetryScreen(7);
        // The countdown starts at 5 with a full fill. After about a second it reads 4, and the
        // fill is 4 / 5 = 0.8.
        Assert.Equal(("GOLD 7", "5", 1f), (Play.Find<Text>("Score").text, Play.Find<Text>("Countdown").text, Play.Find<Image>("CountdownFill").fillAmount));
        Play.Run("wait 1.05");
        Assert.Equal(("4", 0.8f), (Play.Find<Text>("Countdown").text, Play.Find<Image>("CountdownFill").fillAmount));
        Assert.Contains("Retry Screen: End game", Play.Run("click RejectButton"));
        Assert.False(Play.Shown("RetryButton"));
        Assert.Equal(GameState.MainMenu, Play.State);
    }

    [Fact]
    public void TheResultScreenOffersTheAdOnlyForAPassWithAnAdLoadedAndPacesInterstitials()
    {
        IUIManager ui = Play.Start().UIManager;
        ui.ShowResultScreen(1, 20, 1, true, false, false);
        Assert.True(Play.Shown("ContinueButton") && !Play.Shown("Collect2xButton"));
        Play.Run("click ContinueButton", "wait 6");

        ui.ShowResultScreen(2, 20, 1, false, false, false);
        Assert.Equal("LEVEL 2 FAILED", Play.Find<Text>("Score").text);
        Assert.True(Play.Shown("ContinueButton") && !Play.Shown("Collect2xButton"));
        Play.Run("click ContinueButton");
        ui.ShowResultScreen(2, 20, 1, true, true, false);
        Assert.True(Play.Shown("Collect2xButton") && Play.Shown("NoThanksButton"));
        // The first NoThanks skips the interstitial and advances the level straight away.
        Assert.Contains("Skip Interstitial", Play.Run("click NoThanksButton"));
        Assert.Equal(3, Play.Level);

        ui.ShowResultScreen(3, 20, 1, true, false, false);
        // The next NoThanks shows an interstitial, and the level advances only when the ad is
        // dismissed half a second later.
        Assert.Contains("Result Screen: Show Interstitial ad", Play.Run("click NoThanksButton"));
        Assert.Equal(3, Play.Level);
        Assert.Contains("Ad:Interstitial:Standard:Dismiss", Play.Run("wait 0.5"));
        Assert.Equal((4, 180), (Play.Level, Play.Gold));
    }

    [Fact]
    public void AdRequestsWaitTheirCoolOffLoadOnceAndRetryAfterAFailure()
    {
        string output = "";
        // With MOBILE_ADS set to "no-fill" during the start and the first 6.1 s, both ad types
        // fail to load and are delayed 3 s. The banner is asked to load six times.
        Play.WithAds("no-fill", () => output = Play.Output(() => Play.Start()) + Play.Run("wait 6.1"));
        AdmobManager ads = AdmobManager.Instance;
        Assert.Contains("[ADMOB] HandleRewardedAdFailedToLoad: No fill", output);
        Assert.Contains("[ADMOB] Delaying Rewarded Ad request for 3 seconds", output);
        Assert.Contains("[ADMOB] Delaying Interstitial Ad request for 3 seconds", output);
        Assert.Equal(6, output.Split("BannerView LoadAd").Length - 1);
        Assert.False(ads.RewardedAdReadyToShow() || ads.InterstitialAdReadyToShow());

        // The setting is cleared once WithAds returns, so the delayed requests now load both ads.
        Assert.Contains("[ADMOB] RequestRewardedAd", Play.Run("wait 3.1"));
        Assert.True(ads.RewardedAdReadyToShow() && ads.InterstitialAdReadyToShow());
        // Requesting a rewarded ad that is already loaded only logs that fact and starts no new
        // load.
        output = Play.Output(() => ads.RequestRewardedAd(0));
        Assert.Contains("[ADSERVICE] Rewarded Ad loaded or currently loading", output);
        Assert.DoesNotContain("LoadAd", output);
    }
}
