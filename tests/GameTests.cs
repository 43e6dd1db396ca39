/*
 * Each test boots the game through Play and drives it with host commands: taps at screen points,
 * holds, waits and named button clicks. It then checks the game state, scene objects, UI texts and
 * the logged calls to the analytics, ads and platform services. Restart and Host start the game
 * again, with Host using a separate process, to show what is saved between starts. WithAds changes
 * how ad requests answer for the test it wraps. HoldUntil runs the game until its condition holds
 * and reports whether it did, and some calls pass 12 as a second argument.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Modules.UI;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game's jobs (1 to 20), played through the host's commands on the scene the host builds.</summary>
public class GameTests
{
    [Fact]
    public void StartUpWiresTheModulesFillsTheCanvasBuildsTheLevelAndRequestsTheBanner()
    {
        string output = Play.Output(() => Play.Start());

        // After start-up the game must wait in the main menu. The canvas children are checked by
        // name and order, and the result screen must already hold one reward entry.
        Assert.Equal(GameState.MainMenu, Play.State);
        Transform canvas = GameObject.FindGameObjectWithTag("MainCanvas").transform;
        Assert.Equal(new[] { "RetryScreen", "ResultScreen", "TopPanel", "LeftPanel", "RightPanel", "BottomPanel", "FadePanel", "Popup" },
            canvas.Cast<Transform>().Select(t => Program.Name(t.gameObject)));
        Assert.NotNull(canvas.GetChild(1).GetComponent<UIResultScreen>().RewardContainer.GetChild(0).GetComponent<UIRewardEntry>());
        Assert.Equal("PlayerTrack(Clone)", ((Transform)GameController.Instance.Get("levelContainer")).GetChild(0).name);
        // A new player starts with 100 gold at level 1. The fill is compared exactly, not within a
        // range.
        Assert.Equal("100", Play.Find<Text>("Amount").text);
        Assert.Equal("LEVEL 1", Play.Find<Text>("Level").text);
        Assert.Equal(0.166f, Play.Find<Image>("LevelFill").fillAmount);
        Assert.Contains("[GoogleMobileAds] BannerView LoadAd", output);
    }

    [Fact]
    public void ATapOutsideTheUIStartsTheRunAndATapOnAButtonDoesNot()
    {
        Play.Start();
        // This tap lands on a UI button, so the run must not start, and the settings panel's
        // SoundButton appears. A tap at 540, 960 hits no UI and starts the run, logging level 1
        // with the starting score of 100.
        Play.Run("tap 100 1600");
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.NotNull(Play.Find<Button>("SoundButton"));

        string output = Play.Run("tap 540 960");
        Assert.Equal(GameState.CoreGame, Play.State);
        Assert.Contains("[GameAnalytics] Progression Start Level_1 score=100", output);
        Assert.Contains("[Firebase] LogEvent level_start level=1 score=100", output);
    }

    [Fact]
    public void HoldingSpeedsTheCarUpAndReleasingBrakesWithEffectsForASecond()
    {
        Play.Start();
        Play.Run("tap 540 960", "hold", "hold x", "wait 1");
        // Holding raises the speed and releasing brakes it. After two seconds of holding the speed
        // is 4.5 to 5 with the brake light off. After 0.3 s released it has fallen to 1.5 to 3,
        // with the brake light, trail and particles all on. One second later the speed is about 1,
        // and the trail and particles have stopped while the brake light stays on.
        Assert.InRange(Play.Car.PathMovement.speed, 0.9f, 1f);
        Play.Run("hold 2");
        PlayerCarController car = Play.Car;
        GameObject brakeLight = car.transform.GetChild(0).gameObject;
        ParticleSystem particles = car.transform.GetChild(1).GetComponent<ParticleSystem>();
        Assert.InRange(car.PathMovement.speed, 4.5f, 5f);
        Assert.False(brakeLight.activeSelf);

        Play.Run("wait 0.3");
        Assert.InRange(car.PathMovement.speed, 1.5f, 3f);
        Assert.True(brakeLight.activeSelf && car.GetComponent<TrailRenderer>().emitting && particles.isPlaying);

        Play.Run("wait 1");
        Assert.InRange(car.PathMovement.speed, 1f, 1.1f);
        Assert.True(brakeLight.activeSelf);
        Assert.False(car.GetComponent<TrailRenderer>().emitting || particles.isPlaying);
    }

    [Fact]
    public void TheRequestTriggerShowsOneOrderAndSetsThePickUpIcons()
    {
        Play.Start();
        Play.Run("tap 540 960");
        // The trigger picks one food sprite and shows it both on the order UI and on the pick-up
        // point's icon.
        Assert.True(Play.HoldUntil(() => Object.FindObjectOfType<RequestUI>() != null));
        Sprite food = GameController.Instance.GetFoodSprite();
        Assert.Same(food, Play.Find<Image>("Food").sprite);
        Assert.Same(food, ((SpriteRenderer)Object.FindObjectOfType<PickUpPoint>().Get("foodIcon")).sprite);
        Assert.NotEqual("", Play.Find<Text>("Order").text);
        Assert.True(Object.FindObjectOfType<RequestFoodTrigger>().Requested);

        // The order UI is still the only one after 1 s and is gone 3.5 s after the check above.
        Play.Run("wait 1");
        Assert.Single(Object.FindObjectsOfType<RequestUI>());
        Play.Run("wait 2.5");
        Assert.Null(Object.FindObjectOfType<RequestUI>());
    }

    [Fact]
    public void AtThePickUpTheCarStopsTheFoodFliesToItAndTheBarFills()
    {
        Play.Start();
        Play.Run("tap 540 960");
        Assert.True(Play.HoldUntil(() => Object.FindObjectOfType<FoodAnimation>() != null));
        FoodAnimation food = Object.FindObjectOfType<FoodAnimation>();
        Vector3 arrived = Vector3.zero;
        // The callback records where the food is when its flight ends; it must land at (1, 0, 15).
        food.SubscribeAnimationFinished(() => arrived = food.transform.position);
        Play.Run("hold 0.5");
        Assert.InRange(Play.Car.PathMovement.speed, 0f, 0.1f);
        // While the car stands at the pick-up point the picked bar shows 0.166. Once the food has
        // arrived it is full and the car moves on faster than 1.
        Assert.Equal(0.166f, Play.Find<Image>("PickedFill").fillAmount);

        Play.Run("hold 1");
        Assert.Equal(new Vector3(1, 0, 15).ToString(), arrived.ToString());
        Assert.Equal(1f, Play.Find<Image>("PickedFill").fillAmount);
        Assert.True(Play.Car.PathMovement.speed > 1f);
    }

    [Fact]
    public void EachDeliveryStopsTheCarFliesTheFoodToTheOrdererAndEarnsGoldWithAReviewAndTheMoney()
    {
        // Level 2 has two deliveries, at z 30 and z 60.
        Play.StartAt(2);
        Play.Run("tap 540 960");
        foreach ((int order, float z) in new[] { (1, 30f), (2, 60f) })
        {
            Assert.True(Play.HoldUntil(() => Object.FindObjectOfType<RequestUI>() != null));
            Sprite customer = ((Image)Object.FindObjectOfType<RequestUI>().Get("avatarImage")).sprite;
            int before = GameController.Instance.CollectedGold;
            // For each order the test waits until gold rises, then takes the rise as that
            // delivery's reward. The reward must lie between 10 and 49 and appear as "$" plus the
            // amount on the newest money text. Food lands at (-3, 0, z) and the newest coin spins
            // two units above it.
            Assert.True(Play.HoldUntil(() => GameController.Instance.CollectedGold > before));
            int gold = GameController.Instance.CollectedGold - before;
            Assert.InRange(gold, 10, 49);
            Assert.InRange(Play.Car.PathMovement.speed, 0f, 1f);
            Assert.Equal(order, Object.FindObjectsOfType<RequestFoodTrigger>().Count(t => t.Requested));
            Assert.Equal(new Vector3(-3, 0, z).ToString(), Object.FindObjectOfType<FoodAnimation>().transform.position.ToString());
            // The delivery UI must show the same customer avatar as the order it answers.
            Assert.Same(customer, ((Image)Object.FindObjectsOfType<DeliveryUI>().Last().Get("avatarImage")).sprite);
            Assert.Equal("$" + gold, Object.FindObjectsOfType<MoneyTextUI>().Last().GetComponent<Text>().text);
            Assert.Equal(new Vector3(-3, 2, z).ToString(), Object.FindObjectsOfType<Rotate>().Last().transform.position.ToString());
        }
        Assert.Equal(1f, Play.Find<Image>("DeliveredFill").fillAmount);
        Assert.Equal(1f, Play.Find<Image>("LevelFill").fillAmount);
    }

    [Fact]
    public void TrafficStartsAfterItsDelayOnceTheRunStarts()
    {
        Play.Start();
        Play.Run("tap 540 960", "wait 5");
        // Failing the level returns to the menu. Fifteen seconds spent there spawn no traffic, so
        // the delay only counts once a run starts.
        GameController.Instance.OnLevelFailed();
        Assert.Equal(GameState.MainMenu, Play.State);
        Play.Run("wait 15");
        Assert.Empty(Object.FindObjectsOfType<EnemyCarController>());
        // After a new run starts there is no car at 11.5 s but one by 12.5 s, moving at speed 3.
        Play.Run("tap 540 960", "wait 11.5");
        Assert.Empty(Object.FindObjectsOfType<EnemyCarController>());
        Play.Run("wait 1");
        Assert.Equal(3f, Object.FindObjectOfType<EnemyCarController>().GetComponent<PathFollower>().speed);
    }

    [Fact]
    public void TwoTrafficCarsThatMeetCrash()
    {
        Play.StartAt(2);
        // On level 2 both traffic cars have crashed into each other by 21 s and are removed within
        // two more seconds.
        Play.Run("tap 540 960", "wait 21");
        EnemyCarController[] cars = Object.FindObjectsOfType<EnemyCarController>();
        Assert.Equal(2, cars.Length);
        Assert.All(cars, car => Assert.True(car.Crashed));
        Play.Run("wait 2");
        Assert.Empty(Object.FindObjectsOfType<EnemyCarController>());
    }

    [Fact]
    public void ACrashPastAThirdOffersARetryAndARewardedAdContinuesTheRun()
    {
        Play.Start();
        // Holding for 8 s drives the car into traffic. Because the crash comes past a third of
        // level 1, the retry screen counts down from 5 with a CONTINUE button.
        Play.Run("tap 540 960", "hold 8", "wait 5");
        string output = Play.Output(() => Play.HoldUntil(() => Play.State == GameState.AdBreak, 12));
        Assert.Contains("Retry Screen: Starting countdown", output);
        Assert.Equal("5", Play.Find<Text>("Countdown").text);
        Assert.Equal("CONTINUE", Play.Find<Button>("RetryButton").transform.GetChild(0).GetComponent<Text>().text);

        // The tap at 540, 700 lands on RetryButton. The rewarded ad is logged and resumes the run,
        // which can still finish.
        output = Play.Run("tap 540 700", "wait 1");
        Assert.Contains("[Firebase] LogEvent Ad_Rewarded_ExtraLife_Reward", output);
        Assert.Equal(GameState.CoreGame, Play.State);
        Assert.True(Play.HoldUntil(() => Play.State == GameState.GameOver));
    }

    [Fact]
    public void ACrashBeforeAThirdOrAfterAContinueFailsTheLevelAtOnce()
    {
        // On level 3 the crash comes before a third of the level, so the level fails with no retry
        // screen.
        Play.StartAt(3);
        string output = Play.Run("tap 540 960", "wait 20");
        Assert.DoesNotContain("Retry Screen", output);
        Assert.Contains("[GameAnalytics] Progression Fail Level_3", output);
        Assert.Equal(GameState.MainMenu, Play.State);

        // On level 5, a second crash after an ad continue fails at once instead of starting
        // another countdown.
        Play.StartAt(5);
        Play.Run("tap 540 960", "hold 8", "wait 6", "hold 9");
        Assert.Equal(GameState.AdBreak, Play.State);
        output = Play.Run("tap 540 700", "wait 4");
        Assert.Contains("Retry Screen: Continue game", output);
        Assert.DoesNotContain("Retry Screen: Starting countdown", output);
        Assert.Contains("[GameAnalytics] Progression Fail Level_5", output);
        Assert.Equal(GameState.MainMenu, Play.State);
    }

    [Fact]
    public void WhenTheRetryCountdownEndsTheLevelFails()
    {
        Play.Start();
        Play.Run("tap 540 960", "hold 8", "wait 5");
        Play.HoldUntil(() => Play.State == GameState.AdBreak, 12);
        int gold = GameController.Instance.CollectedGold;
        // Waiting out the 5-second countdown fails the level. The level stays at 1, but the gold
        // collected in the run is still added to the 100 already held.
        string output = Play.Run("wait 5.5");
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.Equal((1, 100 + gold), (Play.Level, Play.Gold));
        Assert.Contains("[GameAnalytics] Progression Fail Level_1 score=2", output);
        Assert.Contains("[Firebase] LogEvent level_end level=1 Progression=2", output);
    }

    [Fact]
    public void AtTheFinishTheResultScreenOffersADoubledRewardAndTheNextLevelIsBuilt()
    {
        Play.Start();
        Play.Run("tap 540 960");
        Assert.True(Play.HoldUntil(() => Play.State == GameState.GameOver));
        int gold = GameController.Instance.CollectedGold;
        Assert.Equal("LEVEL 1 COMPLETED", Play.Find<Text>("Score").text);
        Assert.Equal("+" + gold, Play.Find<Text>("RewardAmount").text);
        Assert.True(Play.Shown("Collect2xButton") && Play.Shown("NoThanksButton") && !Play.Shown("ContinueButton"));

        // Collecting the doubled reward adds twice the run's gold and moves to level 2. The menu
        // texts, the two pick-up points of level 2 and the saved JSON all reflect the new level.
        string output = Play.Run("tap 540 700", "wait 1");
        Assert.Equal((2, 100 + 2 * gold), (Play.Level, Play.Gold));
        Assert.Contains("[Firebase] LogEvent level_up level=1 score=" + (100 + 2 * gold), output);
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.Equal(("LEVEL 2", (100 + 2 * gold).ToString(), "2"), (Play.Find<Text>("Level").text, Play.Find<Text>("Amount").text, Play.Find<Text>("CurrentLevel").text));
        Assert.Equal(2, Object.FindObjectsOfType<PickUpPoint>().Length);
        Assert.Contains("\"currentLevel\":2", PlayerPrefs.GetString("player_data"));

        Text amount = Play.Find<Text>("Amount");
        // The currency entry is destroyed, then the short wait runs a frame so that any destroy
        // queued for the frame's end has happened. A later currency change must leave the kept
        // Text at its old value, so the destroyed entry no longer writes to it.
        Object.Destroy(Object.FindObjectOfType<UICurrencyEntry>().gameObject);
        Play.Run("wait 0.1");
        GameManager.Instance.DataManager.GetCurrency().Data.AddCurrency(1, 5);
        GameManager.Instance.DataManager.GetCurrency().RequestData();
        Assert.Equal((100 + 2 * gold).ToString(), amount.text);
    }

    [Fact]
    public void WithoutARewardedAdACrashFailsAtOnceAndTheFinishOffersContinueAlone()
    {
        Play.WithAds("no-fill", () =>
        {
            Play.Start();
            Play.Run("tap 540 960", "hold 8", "wait 5");
            // With no rewarded ad filled, the crash fails the level straight away, and the finish
            // offers only Continue.
            string output = Play.Output(() => Play.HoldUntil(() => Play.State == GameState.MainMenu, 12));
            Assert.Contains("Retry Screen: Rewarded Ad is not ready to show", output);
            Assert.Contains("[GameAnalytics] Progression Fail Level_1", output);

            Play.Run("tap 540 960");
            Assert.True(Play.HoldUntil(() => Play.State == GameState.GameOver));
            Assert.True(Play.Shown("ContinueButton") && !Play.Shown("Collect2xButton") && !Play.Shown("NoThanksButton"));
            // Continue adds the collected gold once to the saved gold, with no doubling.
            int gold = Play.Gold + GameController.Instance.CollectedGold;
            Play.Run("tap 540 700", "wait 1");
            Assert.Equal((2, gold), (Play.Level, Play.Gold));
        });
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationSaveAndReportThemAndApplyThemAtTheNextStart()
    {
        GameManager manager = Play.Start();
        // Sound and vibration both start off. In the settings panel the taps at 100, 1450 and 100,
        // 1300 toggle them on, and each toggle is reported to both analytics.
        Assert.False(manager.SoundManager.IsSoundOn());
        Assert.False(GameController.Instance.VibrationOn);

        Play.Run("tap 100 1600");
        string output = Play.Run("tap 100 1450", "tap 100 1300");
        Assert.True(manager.SoundManager.IsSoundOn());
        Assert.True(GameController.Instance.VibrationOn);
        Assert.Contains("[GameAnalytics] Design Settings:Sound:On:Click", output);
        Assert.Contains("[Firebase] LogEvent Settings_Vibration_On_Click", output);
        // Clicking SettingsButton again closes the panel, so none of its sub-buttons remain.
        Play.Run("click SettingsButton");
        Assert.Null(Object.FindObjectsOfType<UISubSettingsButton>().FirstOrDefault());

        // After a restart both settings come back from saved data. Switching sound off is then
        // saved as well.
        manager = Play.Restart();
        Assert.True(manager.SoundManager.IsSoundOn());
        Assert.True(manager.DataManager.GetPlayerData().Data.isVibrationOn);
        Assert.True(GameController.Instance.VibrationOn);
        Play.Run("click SettingsButton");
        Assert.Contains("Settings:Sound:Off:Click", Play.Run("click SoundButton"));
        Assert.False(manager.SoundManager.IsSoundOn());
        Assert.False(Play.Restart().DataManager.GetPlayerData().Data.isSoundOn);
    }

    [Fact]
    public void TheCarVibratesOnlyWhenVibrationIsOn()
    {
        Play.Start();
        // With vibration off by default, the crash from holding 8 s vibrates nothing. Once it is
        // switched on in settings, the same crash calls Vibrate.
        Assert.DoesNotContain("Vibrate", Play.Run("tap 540 960", "hold 8"));
        Play.Start();
        Play.Run("click SettingsButton", "click VibrationButton", "click SettingsButton");
        Assert.Contains("[Handheld] Vibrate", Play.Run("tap 540 960", "hold 8"));
    }

    [Fact]
    public void TheGDPRButtonOpensThePopupWhoseToggleStoresTheConsent()
    {
        Play.Start();
        // The GDPR button opens the privacy popup, with data collection on by default.
        string output = Play.Run("tap 100 1600", "tap 100 1150");
        Assert.Contains("[GameAnalytics] Design Settings:GDPR:View:Click", output);
        Assert.Equal("PRIVACY", Play.Find<Text>("Title").text);
        Assert.True(Play.Find<Toggle>("DataCollectionToggle").isOn);

        // The first tap switches the toggle off and the second closes the popup. The stored
        // consent reads false after a restart.
        Play.Run("tap 540 960", "tap 540 700");
        Assert.False(Play.Shown("DataCollectionToggle"));
        Assert.False(Play.Restart().DataManager.GetPublicAccount().Data.collectData);
    }

    [Fact]
    public void NoAdsShopAndRestoreDispatchTheirEventsAndTheShopNotificationFollowsItsEvents()
    {
        GameManager manager = Play.Start();
        List<UIEventType> received = new List<UIEventType>();
        foreach (UIEventType type in new[] { UIEventType.OnNoAdsButtonClicked, UIEventType.OnShopButtonClicked, UIEventType.OnRestorePurchaseButtonClicked })
        {
            manager.UIManager.SubscribeUIEvent(type, data => received.Add(type));
        }
        Assert.False(Play.Shown("NotificationIcon"));
        // A passed-level event shows the shop notification, and opening the shop hides it. The
        // three right-side taps must raise their UI events in order.
        manager.GameEventManager.DispatchGameEvent(GameEventType.OnLevelPassed, new[] { "1", "100" });
        Assert.True(Play.Shown("NotificationIcon"));

        Play.Run("tap 980 1450", "tap 980 1300", "tap 980 1150");
        Assert.Equal(new[] { UIEventType.OnNoAdsButtonClicked, UIEventType.OnShopButtonClicked, UIEventType.OnRestorePurchaseButtonClicked }, received);
        Assert.False(Play.Shown("NotificationIcon"));

        UIButtonNotification notification = Object.FindObjectOfType<UIButtonNotification>();
        GameObject icon = (GameObject)notification.Get("notificationIconContainer");
        // After the notification's object is destroyed, a new passed-level event must not turn its
        // icon back on.
        Object.Destroy(notification.gameObject);
        Play.Run("wait 0.1");
        manager.GameEventManager.DispatchGameEvent(GameEventType.OnLevelPassed, new[] { "1", "100" });
        Assert.False(icon.activeSelf);
    }

    [Fact]
    public void AdEventsReachBothAnalyticsUnderMatchingNamesAndOtherContextsAreOnlyLogged()
    {
        Play.Start();
        // The wait lets the ads load first; a later test shows they are ready by about 5.5 s.
        Play.Run("wait 6");
        string output = Play.Output(() =>
        {
            AdmobManager.Instance.ShowInterstitialAd();
            AdmobManager.Instance.ShowRewardedAd("Other");
        }) + Play.Run("wait 0.5");
        foreach (string step in new[] { "Impression", "Dismiss" })
        {
            Assert.Contains("[GameAnalytics] Design Ad:Interstitial:Standard:" + step, output);
            Assert.Contains("[Firebase] LogEvent Ad_Interstitial_Standard_" + step, output);
        }
        // A rewarded ad with the context "Other" is only logged as unsupported and reaches neither
        // analytics.
        Assert.Contains("[TRACK] TrackRewardedAdReward: Unsupported context", output);
        Assert.DoesNotContain("Ad:Rewarded", output);
    }

    [Fact]
    public void AClickOnARewardedAdReachesBothAnalytics()
    {
        Play.WithAds("click", () =>
        {
            Play.Start();
            Play.Run("tap 540 960", "hold 8", "wait 5");
            Play.HoldUntil(() => Play.State == GameState.AdBreak, 12);
            string output = Play.Run("tap 540 700", "wait 1");
            // With ads set to click, the rewarded continue logs its click under matching names in
            // both analytics.
            Assert.Contains("[GameAnalytics] Design Ad:Rewarded:ExtraLife:Click", output);
            Assert.Contains("[Firebase] LogEvent Ad_Rewarded_ExtraLife_Click", output);
        });
    }

    [Fact]
    public void TenjinConnectsAtStartAndOnResume()
    {
        // Tenjin connects at start and again on resume, but not on pause.
        Assert.Contains("[Tenjin] Connect", Play.Output(() => Play.Start()));
        Assert.DoesNotContain("Tenjin", Play.Run("pause"));
        Assert.Contains("[Tenjin] Connect", Play.Run("resume"));
    }

    [Fact]
    public void CrashlyticsChecksTheFirebaseDependenciesAtStart()
    {
        Assert.Contains("[Firebase] CheckAndFixDependenciesAsync: Available", Play.Output(() => Play.Start()));
    }

    [Fact]
    public void AdsAreKeptLoadedAndPassTheirContextToSubscribers()
    {
        Play.Start();
        Play.Run("wait 4.5");
        // No ad is ready 4.5 s after start. After a restart, the banner loads and both full-screen
        // ads are ready within 5.5 s.
        Assert.False(AdmobManager.Instance.RewardedAdReadyToShow() || AdmobManager.Instance.InterstitialAdReadyToShow());
        Assert.Contains("[ADMOB] HandleBannerAdLoaded", Play.Output(() => Play.Restart()) + Play.Run("wait 5.5"));
        Assert.True(AdmobManager.Instance.RewardedAdReadyToShow() && AdmobManager.Instance.InterstitialAdReadyToShow());

        List<string> received = new List<string>();
        AdmobManager.Instance.SubscribeRewardedAdRewarded(context => received.Add("rewarded " + context));
        AdmobManager.Instance.SubscribeRewardedAdDismissed(context => received.Add("dismissed " + context));
        AdmobManager.Instance.ShowRewardedAd("ExtraCoin");
        Play.Run("wait 0.5");
        // Subscribers receive the context passed to ShowRewardedAd, first on reward and then on
        // dismissal. The ad is reloaded within 3.5 s.
        Assert.Equal(new[] { "rewarded ExtraCoin", "dismissed ExtraCoin" }, received);
        Assert.False(AdmobManager.Instance.RewardedAdReadyToShow());
        Play.Run("wait 3.5");
        Assert.True(AdmobManager.Instance.RewardedAdReadyToShow());

        Assert.Contains("[GoogleMobileAds] MediationTestSuite Show", Play.Output(() => AdmobMediationManager.Instance.ShowMediationTestSuite()));

        AdmobManager.Instance.DestroyBannerAd();
        AdmobManager.Instance.RequestAndShowBannerAd();
        Assert.Contains("[ADMOB] HandleBannerAdLoaded", Play.Run("wait 0.1"));

        // A scene where another script reads the manager in its Awake, before the manager wakes.
        Object.DestroyImmediate(AdmobManager.Instance.gameObject);
        GameObject scene = new GameObject("Scene");
        // The scene object stays inactive while components are added, so no Awake runs yet. Waking
        // then walks parents before children, so ReadsTheAdsOnAwake on the parent reads Instance
        // before AdmobManager on the child has woken. The check requires that read to leave the
        // child's manager as the instance and not destroyed.
        scene.SetActive(false);
        GameObject ads = new GameObject("AdmobManager");
        ads.transform.SetParent(scene.transform, false);
        ads.AddComponent<AdmobManager>();
        scene.AddComponent<ReadsTheAdsOnAwake>();
        scene.SetActive(true);
        Play.Run("wait 0.1");
        Assert.True(ads != null && AdmobManager.Instance.gameObject == ads);
    }

    private class ReadsTheAdsOnAwake : MonoBehaviour
    {
        void Awake() => _ = AdmobManager.Instance;
    }

    [Fact]
    public void ProgressGoldAndSettingsLastFromOneStartToTheNext()
    {
        // Two host processes share one temporary working folder, so whatever the first saves there
        // is what the second loads.
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The first run plays level 1 to its finish, declines the doubled reward, switches sound
        // on and quits. The gold it reports collecting is read from its output.
        string first = Host(folder, "tap 540 960", "hold 26", "click NoThanksButton", "click SettingsButton", "click SoundButton", "quit");
        int collected = int.Parse(Regex.Match(first, @"Collected: (\d+) Gold").Groups[1].Value);
        // The second start must be at level 2 with 100 plus the collected gold and the sound icon
        // on.
        string screen = Host(folder, "click SettingsButton", "screen", "quit");
        Assert.Contains("state MainMenu, level 2", screen);
        Assert.Contains("Level: \"LEVEL 2\"", screen);
        Assert.Contains($"Amount: \"{100 + collected}\"", screen);
        Assert.Contains("Icon: <SoundButtonOn>", screen);
        Directory.Delete(folder, true);
    }

    private static string Host(string folder, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location)
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process host = Process.Start(start);
        // All commands are written at once and input is then closed, so the host reaches end of
        // input after the last one.
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        // Output is read to the end before waiting, so a full output pipe cannot block the host
        // from exiting.
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    [Fact]
    public void TheSpeedPanelShowsAndChangesTheTrafficSpeed()
    {
        Play.Start();
        // The speed panel shows the traffic speed as 3.1. Each tap at 980, 190 lowers it by 0.1,
        // giving 2.9 after two taps (checked to four decimals).
        Play.Run("tap 980 470");
        Assert.Equal("3.1", Play.Find<Text>("Speed").text);
        Play.Run("tap 980 190", "tap 980 190");
        Assert.Equal(2.9f, GameController.Instance.EnemySpeedOverride, 4);
        Assert.Equal("2.9", Play.Find<Text>("Speed").text);
    }

    [Fact]
    public void TheCameraFollowsTheCarTheAndroidContextIsKeptAndTheCoinSpins()
    {
        Play.Start();
        Play.Run("tap 540 960", "hold 1");
        // The camera keeps a fixed offset of (0, 5, 2) from the car.
        Assert.Equal((Play.Car.transform.position + new Vector3(0, 5, 2)).ToString(), Object.FindObjectOfType<Camera>().transform.position.ToString());
        ContextSelector context = Object.FindObjectOfType<ContextSelector>();
        // Only the Android context object is kept and active; the two iOS objects are gone.
        Assert.True(context.IOSXR == null && context.IOSOther == null && context.Android.activeSelf);

        GameController.Instance.ShowMoneyEffect(5, Vector3.zero);
        Play.Run("wait 0.5");
        // After 0.5 s the coin's local x axis has turned 50° about y, giving (cos 50°, 0, -sin
        // 50°), which matches 100° per second if the coin starts unrotated.
        Vector3 side = Object.FindObjectOfType<Rotate>().transform.rotation * new Vector3(1, 0, 0);
        Assert.Equal(new Vector3(System.MathF.Cos(50 * Mathf.Deg2Rad), 0, -System.MathF.Sin(50 * Mathf.Deg2Rad)).ToString(), side.ToString());
    }
}
