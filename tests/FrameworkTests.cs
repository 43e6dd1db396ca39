/*
 * Exercises the framework's shared services through a GameManager from Play.Start, which deletes
 * the saved prefs first, so every fact that calls it begins from a first start. A fact either
 * takes a service off the manager (data, ads, sound, input, events, UI) or builds an object itself
 * (AdManager, Walker, JSONArray). It then drives it with direct calls or with frames from
 * EngineLoop.RunFrame. It checks returned values, console output captured by Play.Output, or the
 * order in which subscriber callbacks arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.adjust.sdk;
using Ixmerel.Common;
using Ixmerel.Common.Data;
using Ixmerel.Common.Data.Models;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Utils;
using Ixmerel.Modules.AdManagement;
using Ixmerel.Modules.Input;
using Ixmerel.Modules.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The framework's API (jobs 24 to 32), through a GameManager woken from the installers.</summary>
public class FrameworkTests
{
    [Fact]
    public void AFirstStartStoresTheDefaults()
    {
        GameManager manager = Play.Start();
        // The stored defaults are three currencies in list order, 100, 10 and 1, and level 1.
        Assert.Equal(new[] { 100, 10, 1 }, manager.DataManager.GetCurrency().Data.currencies.Select(c => c.amount));
        Assert.True(manager.DataManager.GetPublicAccount().Data.collectData);
        Assert.Equal(1, Play.Level);
    }

    [Fact]
    public void GameDataPublishesLoadsAndReportsMissingData()
    {
        Play.Start();
        // The key "test_inventory" is shared with the reloaded instance below, and Play.Start has
        // just cleared the prefs, so nothing is stored under it yet.
        GameData<InventoryData> data = new GameData<InventoryData>("test_inventory");
        List<string> results = new List<string>();
        int published = 0;
        data.SubscribeResultCallbackListener((type, ok, message) => results.Add(type.Name + " " + ok + " " + message));
        data.SubscribeDataLoadedListener(d => published++);

        data.RequestData();
        // A missing key is reported as a failure through the result callback, and the data-loaded
        // listener is not called.
        Assert.Equal("InventoryData False ERROR: Data does not exist", results.Single());
        Assert.Equal(0, published);

        data.Data = new InventoryData(new List<InventoryEntry> { new InventoryEntry(7, 2) });
        // After SaveData, a request still reports success with "already up to date" and calls the
        // loaded listener once.
        data.SaveData();
        data.RequestData();
        Assert.Equal("InventoryData True data is already up to date", results.Last());
        Assert.Equal(1, published);

        // A fresh GameData with the same key reads back the saved entry, amount 2, and is not
        // dirty after loading.
        GameData<InventoryData> reloaded = new GameData<InventoryData>("test_inventory");
        reloaded.RequestData();
        Assert.Equal(2, reloaded.Data.GetItemByID(7).amount);
        Assert.False(reloaded.Dirty);
    }

    [Fact]
    public void CurrencyAndInventoryLookUpAndAdd()
    {
        GameManager manager = Play.Start();
        CurrencyData currency = manager.DataManager.GetCurrency().Data;
        // Currency 2 starts at 10 from the defaults, so adding 5 gives 15. Currency 4 does not
        // exist yet, so adding 7 creates it at 7.
        currency.AddCurrency(2, 5);
        currency.AddCurrency(4, 7);
        Assert.Equal(15, currency.GetCurrencyByID(2).amount);
        Assert.Equal(7, currency.GetCurrencyByID(4).amount);
        // An unknown ID gives null, not an exception.
        Assert.Null(currency.GetCurrencyByID(9));

        InventoryData inventory = manager.DataManager.GetInventory().Data;
        inventory.AddItem(3, 2);
        // Adding to an ID already present sums into the same entry, 2 + 1 = 3, so the list still
        // holds one item.
        inventory.AddItem(3, 1);
        Assert.Equal(3, inventory.GetItemByID(3).amount);
        Assert.Single(inventory.inventory);
        Assert.Null(inventory.GetItemByID(4));
    }

    [Fact]
    public void TrackingCountsLoginDaysSessionsAndAds()
    {
        TrackingData tracking = Play.Start().DataManager.GetTracking().Data;
        tracking.ProcessNewLogin();
        tracking.ProcessNewLogin();
        // Two logins on the same day give one unique day, two logins in all and two on the last
        // day. The average is then 2 / 1 = 2.
        Assert.Equal((1, 2, 2), (tracking.totalUniqueLoginDays, tracking.loginCountAllTime, tracking.loginCountLastDay));
        Assert.Equal(2f, tracking.averageSessionCountPerDay);

        // Pushing lastLogin back one day makes the next login fall on a new day. Unique days
        // become 2 and total logins 3, the last-day count restarts at 1, and the average is 3 / 2
        // = 1.5.
        tracking.lastLogin -= TrackingData.MILLISECONDS_IN_A_DAY;
        tracking.ProcessNewLogin();
        Assert.Equal((2, 3, 1), (tracking.totalUniqueLoginDays, tracking.loginCountAllTime, tracking.loginCountLastDay));
        Assert.Equal(1.5f, tracking.averageSessionCountPerDay);

        // Pushing lastLogin back 90000 ms makes the session about 90 s long. The asserted average
        // of about 30000 is a third of that.
        tracking.lastLogin -= 90000;
        tracking.ProcessSessionEnd();
        Assert.InRange(tracking.averageSessionLength, 29000, 31000);

        tracking.ProcessRewardedAdWatched();
        tracking.ProcessInterstitialAdWatched();
        tracking.ProcessBannerAdWatched();
        Assert.Equal((1, 1, 1), (tracking.totalRewardedAdsWatched, tracking.totalInterstitialAdsWatched, tracking.totalBannersShown));
        // LogReport prints to the console, so its text is captured and searched.
        Assert.Contains("totalUniqueLoginDays: 2", Play.Output(tracking.LogReport));
    }

    [Fact]
    public void AdManagerForwardsToTheProviderOfItsKeyAndCallsSubscribers()
    {
        GameManager manager = Play.Start();
        // The started manager's provider prints the Google rewarded message.
        Assert.Contains("Showing Google Rewarded Ad", Play.Output(manager.AdManager.ShowRewardedAd));

        AdManager unity = new AdManager();
        // An unknown providerFactoryKey falls back to UnityAdsManager, whose ShowInterstitialAd
        // prints nothing.
        unity.Initialize(new AdSettings().Set("providerFactoryKey", "unknown"));
        Assert.Equal("", Play.Output(unity.ShowInterstitialAd));
        Assert.IsType<UnityAdsManager>(unity.Get("adProvider"));

        List<string> finished = new List<string>();
        // A named delegate is kept so that exactly this subscriber can be removed later.
        OnRewardedAdFinished rewarded = context => finished.Add("rewarded " + context);
        manager.AdManager.SubscribeRewardedAdFinish(rewarded);
        manager.AdManager.SubscribeInterstitialAdFinish(success => finished.Add("interstitial " + success));
        manager.AdManager.OnRewardedAdFinished(true);
        manager.AdManager.OnInterstitialAdFinished(false);
        manager.AdManager.UnsubscribeRewardedAdFinish(rewarded);
        manager.AdManager.OnRewardedAdFinished(true);
        // The rewarded subscriber gets a context that prints as empty, not the true passed in.
        // After unsubscribing, the second OnRewardedAdFinished reaches no one, so only two entries
        // exist.
        Assert.Equal(new[] { "rewarded ", "interstitial False" }, finished);
    }

    [Fact]
    public void SoundPlaysByIdOrNameUnlessMuted()
    {
        ISoundManager sound = Play.Start().SoundManager;
        sound.ToggleSound(); // a first start has the sound off
        // ID 1 and the name "Coin" both play, with the name matched to the lower-case clip. The
        // unknown ID 9 prints nothing.
        Assert.Equal("[Audio] click\n[Audio] coin\n", Play.Output(() =>
        {
            sound.PlaySoundByID(1);
            sound.PlaySoundByName("Coin");
            sound.PlaySoundByID(9);
        }));
        sound.ToggleSound();
        Assert.False(sound.IsSoundOn());
        // The second toggle mutes again, and a muted sound prints nothing.
        Assert.Equal("", Play.Output(() => sound.PlaySoundByName("Click")));
    }

    [Fact]
    public void InputManagerHandsJoystickAndTouchStateToSubscribersEachFrame()
    {
        GameManager manager = Play.Start();
        GameObject background = new GameObject("Background", typeof(Image));
        // The joystick background is centred at (200, 200) and is 200 by 200. The knob is 50 by
        // 50.
        background.transform.position = new Vector3(200, 200);
        ((RectTransform)background.transform).sizeDelta = new Vector2(200, 200);
        GameObject knob = new GameObject("Knob", typeof(Image));
        ((RectTransform)knob.transform).sizeDelta = new Vector2(50, 50);
        ScreenJoystick joystick = new GameObject("Joystick").AddComponent<ScreenJoystick>()
            .Set("key", "move").Set("joystickBackgroundImage", background.GetComponent<Image>()).Set("joystickKnobImage", knob.GetComponent<Image>());
        TouchArea touch = new GameObject("Touch").AddComponent<TouchArea>().Set("key", "gas");
        List<string> received = new List<string>();
        manager.InputManager.SubscribeJoystickEvent((dt, vector, key) => received.Add(key + " " + vector));
        manager.InputManager.SubscribeTouchEvent((dt, active, key) => received.Add(key + " " + active));
        // This frame runs before any input, and whatever it reports is cleared further down.
        EngineLoop.RunFrame(Program.FrameSeconds);

        // Pressing at (300, 300), 100 right and 100 up from the centre, gives the unit diagonal
        // (0.71, 0.71). The knob is placed at 53.03 on each axis, which is about 75 units along
        // that diagonal (53.03 × √2 ≈ 75).
        joystick.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(300, 300) });
        touch.OnPointerDown(null);
        received.Clear();
        // The pointer calls only change state; subscribers hear of it on the next frame, joystick
        // first and then touch.
        EngineLoop.RunFrame(Program.FrameSeconds);
        Assert.Equal(new[] { "move (0.71, 0.71)", "gas True" }, received);
        Assert.Equal(new Vector2(53.03f, 53.03f).ToString(), ((RectTransform)knob.transform).anchoredPosition.ToString());

        joystick.OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(200, 200) });
        // Dragging back onto the centre gives a zero input vector at once, without a frame.
        Assert.Equal(Vector2.zero.ToString(), joystick.InputVector.ToString());
        joystick.OnPointerUp(null);
        touch.OnPointerExit(null);
        received.Clear();
        EngineLoop.RunFrame(Program.FrameSeconds);
        // After release and exit, the next frame reports a zero vector and an inactive touch.
        Assert.Equal(new[] { "move (0.00, 0.00)", "gas False" }, received);
    }

    [Fact]
    public void EventsAndStatesReachTheirSubscribersUntilTheyUnsubscribe()
    {
        GameManager manager = Play.Start();
        List<string> received = new List<string>();
        OnGameEventSent onGame = data => received.Add("game " + data[0]);
        OnEventSent onUI = data => received.Add("ui " + data[0]);
        OnStateChanged onState = state => received.Add("state " + state);
        manager.GameEventManager.SubscribeGameEvent(GameEventType.OnNewGift, onGame);
        manager.UIManager.SubscribeUIEvent(UIEventType.OnGiftButtonClicked, onUI);
        manager.GameStateManager.SubscribeStateChange(onState);
        manager.GameEventManager.DispatchGameEvent(GameEventType.OnNewGift, new[] { "1" });
        manager.UIManager.DispatchUIEvent(UIEventType.OnGiftButtonClicked, new[] { "2" });
        manager.GameStateManager.SetCurrentState(GameState.AdBreak);

        manager.GameEventManager.UnsubscribeGameEvent(GameEventType.OnNewGift, onGame);
        manager.UIManager.UnsubscribeUIEvent(UIEventType.OnGiftButtonClicked, onUI);
        manager.GameStateManager.UnsubscribeStateChange(onState);
        manager.GameEventManager.DispatchGameEvent(GameEventType.OnNewGift, new[] { "3" });
        manager.UIManager.DispatchUIEvent(UIEventType.OnGiftButtonClicked, new[] { "4" });
        manager.GameStateManager.SetCurrentState(GameState.MainMenu);

        // Only the dispatches made before unsubscribing arrive, one per channel.
        Assert.Equal(new[] { "game 1", "ui 2", "state AdBreak" }, received);
        // GameEventType.None and UIEventType.None have no entry, so both dispatch and subscribe
        // throw KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => manager.GameEventManager.DispatchGameEvent(GameEventType.None));
        Assert.Throws<KeyNotFoundException>(() => manager.UIManager.SubscribeUIEvent(UIEventType.None, onUI));
    }

    [Fact]
    public void UIManagerOpensPopupsByNameAndFindsRewardsById()
    {
        IUIManager ui = Play.Start().UIManager;
        Assert.Equal(1, ui.GetRewardItem(1).RewardItemID);
        // A reward ID with no item gives null.
        Assert.Null(ui.GetRewardItem(9));

        // An unknown popup name opens nothing and does not throw.
        ui.OpenPopupPageByName("Missing");
        Assert.Null(Object.FindObjectOfType<UIPopup>());
        ui.OpenPopupPageByName("GDPR");
        // The GDPR popup's title text is checked only after a frame has run.
        EngineLoop.RunFrame(Program.FrameSeconds);
        Assert.Equal("PRIVACY", Play.Find<Text>("Title").text);
        Assert.NotNull(Object.FindObjectOfType<GDPRPopupUI>());
    }

    [Fact]
    public void WalkerMovesAFixedStepAndArrives()
    {
        Play.Start();
        Walker walker = new GameObject("Walker").AddComponent<Walker>();
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(1, 0, 0);
        Assert.False(walker.WalkTo(target));
        // One WalkTo call moves 0.034 toward the target and returns false while the target has not
        // been reached.
        Assert.Equal(0.034f, walker.transform.position.x, 4);
        // The count starts at 2 to cover the first call above and the final call that returns
        // true. Twenty-nine steps reach 0.986, and the thirtieth lands exactly on 1.
        int calls = 2;
        while (!walker.WalkTo(target)) calls++;
        Assert.Equal(30, calls);
        Assert.Equal(target.position.ToString(), walker.transform.position.ToString());
    }

    [Fact]
    public void JsonArrayIndexesAddsRemovesAndWrites()
    {
        JSONArray array = new JSONArray();
        JSONArray first = new JSONArray(), second = new JSONArray();
        // Add ignores its key and appends. Assigning to index -1 also appends, and array[0].Add
        // nests an empty array inside first, so the top level holds two children.
        array.Add("ignored", first);
        array[-1] = second;
        array[0].Add("", new JSONArray());
        Assert.Equal(2, array.Count);
        // An index past the end gives a JSONLazyCreator, not null or an exception.
        Assert.IsType<JSONLazyCreator>(array[5]);
        Assert.Equal("[ [ [  ] ], [  ] ]", array.ToString());

        MemoryStream stream = new MemoryStream();
        array.Serialize(new BinaryWriter(stream));
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 1, 1, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0 }, stream.ToArray());

        // Remove returns the node it took out, and null for an index out of range. Only second is
        // left.
        Assert.Same(first, array.Remove(0));
        Assert.Null(array.Remove(3));
        Assert.Same(second, array.Childs.Single());
    }

    [Fact]
    public void ATimestampCountsMillisecondsSinceTheEpoch()
    {
        // Midnight UTC one day after the Unix epoch converts to exactly one day of milliseconds.
        Assert.Equal(TrackingData.MILLISECONDS_IN_A_DAY, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToTimestamp());
    }
}
