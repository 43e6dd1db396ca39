/*
 * Acts as a singleton scene controller that builds the current level from a LevelConfig and starts
 * play on the first tap outside UI. It then spawns enemies after their delays and sends pass and
 * fail outcomes to the state, UI and event managers. SetupCurrentLevel runs from Start and again
 * whenever the state returns to MainMenu. It clears the level container, moves the player car to
 * the start of the new player track and places the tracks and track extras. It also queues one
 * SpawnEntry per enemy, and Update turns that queue into delayed spawn coroutines once the state
 * is CoreGame. The class also runs in the editor, where only the level-building part runs, using
 * debugLevel.
 */
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Utils;
using PathCreation;
using PathCreation.Examples;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Pairs an enemy config entry with the path of the enemy track it belongs to, held until play
    /// starts.
    /// </summary>
    public class SpawnEntry
    {
        public LevelConfig.EnemyEntry entry;
        public PathCreator path;
    }

    /// <summary>
    /// Assigned only in play mode by the first Awake; later instances destroy their GameObject.
    /// </summary>
    public static GameController Instance = null;

    public float EnemySpeedOverride = 3f;
    [SerializeField]
    private bool reset = true;

    private DeliveryCarLevelProgressionUI levelUI;
    public DeliveryCarLevelProgressionUI LevelUI { get => levelUI; }

    [SerializeField]
    private GameObject animatedFoodPrefab;
    public GameObject AnimatedFoodPrefab { get => animatedFoodPrefab; }

    [SerializeField]
    private GameObject requestPrefab = null;
    [SerializeField]
    private GameObject deliveryPrefab = null;
    [SerializeField]
    private RectTransform commentContainer = null;
    [SerializeField]
    private Sprite[] foodSprites = null;
    /// <summary>
    /// Chosen in ShowRequest and shared by GetFoodSprite, the pickup icons and the request comment.
    /// </summary>
    private int foodIndex = 0;
    [SerializeField]
    private Sprite[] avatarSprites = null;
    /// <summary>
    /// Chosen in ShowRequest and reused by ShowDeliveryComment, so the delivery comment shows the
    /// avatar of the latest request.
    /// </summary>
    private int avatarIndex = 0;

    [SerializeField]
    private GameObject moneyEarnedEffectPrefab;
    [SerializeField]
    private Transform moneyTextEffectContainer;
    [SerializeField]
    private GameObject moneyTextEffectPrefab;

    public PlayerCarController playerCar = null;

    [SerializeField]
    private List<LevelConfig> levels = null;
    [SerializeField]
    private Transform levelContainer = null;
    /// <summary>
    /// A 1-based level number. It is always used in edit mode, and in play mode only when
    /// testDebugLevel is set.
    /// </summary>
    [SerializeField]
    private int debugLevel = 1;
    [SerializeField]
    private bool testDebugLevel = false;
    [SerializeField]
    private bool alwaysUpdate = false;

    /// <summary>
    /// Reset on each level setup and passed to the result screens.
    /// </summary>
    public bool rewardedWatched = false;
    bool vibrationOn = true;
    public bool VibrationOn { get => vibrationOn; }

    /// <summary>
    /// Allows one retry offer per level setup; OnLevelFailed clears it.
    /// </summary>
    private bool firstTry = true;

    private int collectedGold = 0;
    public int CollectedGold { get => collectedGold; set => collectedGold = value; }

    private List<SpawnEntry> spawnEntries;

    void Awake()
    {
        // ExecuteInEditMode makes Awake run in the editor too, but the singleton is only claimed
        // while playing.
        if (Application.isPlaying)
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void Start()
    {
        if(Application.isPlaying)
        {
            // Play mode only; in edit mode levelUI stays unset and SetupCurrentLevel skips every
            // UI call.
            levelUI = FindObjectOfType<DeliveryCarLevelProgressionUI>();
            vibrationOn = GameManager.Instance.DataManager.GetPlayerData().Data.isVibrationOn;

            // Set before OnGameStateChanged is subscribed; the level for this first MainMenu comes
            // from the direct call at the end of Start.
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.MainMenu);
            AdmobManager.Instance.RequestAndShowBannerAd();

            GameManager.Instance.GameStateManager.SubscribeStateChange(OnGameStateChanged);
            AdmobManager.Instance.SubscribeRewardedAdRewarded(OnWatchRewardedAd);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnNoAdsButtonClicked, OnButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnSoundButtonClicked, OnButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnVibrationButtonClicked, OnButtonClicked);
            // The vibration event has two handlers: the generic one and this toggle of the local
            // flag, which was loaded from player data above.
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnVibrationButtonClicked, OnVibrationToggled);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnShopButtonClicked, OnButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnGDPRButtonClicked, OnButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnGDPRButtonClicked, OnGDPRButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnRestorePurchaseButtonClicked, OnButtonClicked);
            GameManager.Instance.UIManager.SubscribeUIEvent(UIEventType.OnSettingsButtonClicked, OnButtonClicked);
        }

        // Runs in both play and edit mode.
        SetupCurrentLevel();
    }

    private void OnWatchRewardedAd(string context)
    {
        rewardedWatched = true;
    }

    private void OnGDPRButtonClicked(string[] eventData)
    {
        GameManager.Instance.UIManager.OpenPopupPageByName("GDPR");
    }

    private void OnVibrationToggled(string[] eventData)
    {
        // Flips only the in-memory flag that PickUpPoint and the player car read; nothing is saved
        // here.
        vibrationOn = !vibrationOn;
    }

    private void OnButtonClicked(string[] eventData)
    {

    }

    private void OnGameStateChanged(GameState newState)
    {
        switch (newState)
        {
            case GameState.Start:
                {

                }
                break;
            case GameState.MainMenu:
                {
                    // Returning to the menu rebuilds the level from the current saved level
                    // number.
                    SetupCurrentLevel();
                }
                break;
            case GameState.CoreGame:
                {

                }
                break;
            case GameState.AdBreak:
                {

                }
                break;
            case GameState.GameOver:
                {

                }
                break;
            default:
                break;
        }
    }



    public Sprite GetFoodSprite()
    {
        // Returns the sprite chosen by the latest ShowRequest, or index 0 before the first
        // request.
        return foodSprites[foodIndex];
    }

    public void ShowMoneyEffect(int money, Vector3 position)
    {
        // The earned-money effect spawns in the world tilted -90 degrees on X. The number effect
        // is created as a UI child of the text container.
        Instantiate(moneyEarnedEffectPrefab, position, Quaternion.Euler(-90,0,0));
        GameObject effectGO = Instantiate(moneyTextEffectPrefab, moneyTextEffectContainer, false);
        MoneyTextUI effectUI = effectGO.GetComponent<MoneyTextUI>();
        effectUI.Setup(money);
    }

    public void ShowRequest()
    {
        // The integer overload of Random.Range excludes the maximum, so each index falls within
        // its array.
        foodIndex = UnityEngine.Random.Range(0, foodSprites.Length);
        avatarIndex = UnityEngine.Random.Range(0, avatarSprites.Length);

        // Updates the icon on every pickup point in the scene, not only the next one.
        PickUpPoint[] pickUpPoints = FindObjectsOfType<PickUpPoint>();
        foreach (PickUpPoint pickupPoint in pickUpPoints)
        {
            pickupPoint.SetFoodIcon(GetFoodSprite());
        }

        GameObject commentGO = Instantiate(requestPrefab, commentContainer, false);
        RequestUI commentUI = commentGO.GetComponent<RequestUI>();
        commentUI.Setup(avatarSprites[avatarIndex], foodSprites[foodIndex]);
    }

    public void ShowDeliveryComment()
    {
        GameObject commentGO = Instantiate(deliveryPrefab, commentContainer, false);
        DeliveryUI commentUI = commentGO.GetComponent<DeliveryUI>();
        commentUI.Setup(avatarSprites[avatarIndex]);
    }

    /// <summary>
    /// Builds the level in the order shown. It picks the level number, resets the bar, clears the
    /// container and places the player track with the car at its start. It then queues the enemies
    /// and places the pickups, deliveries and extras.
    /// </summary>
    private void SetupCurrentLevel()
    {
        rewardedWatched = false;
        int targetLevel = debugLevel;
        if(Application.isPlaying)
        {
            firstTry = true;
            collectedGold = 0;
            if (!testDebugLevel)
            {
                targetLevel = GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel;
            }
        }

        // Numbers past the end cycle through levels 6 to Count and never repeat the first five.
        // With 10 levels, 11 maps to 6 + 10 % 5 = 6, 15 maps to 10, and 16 maps back to 6.
        if (targetLevel > levels.Count)
        {
            targetLevel = 6 + ((targetLevel - 1) % (levels.Count - 5));
        }

        // Converts the 1-based number to an index; after the wrap above the value is already at
        // most Count.
        LevelConfig currentLevel = levels[(targetLevel - 1) % levels.Count];

        if (Application.isPlaying)
        {
            levelUI.Setup(currentLevel);
            // Both layers restart at segment 0, a fill of 0.166.
            levelUI.SetProgressFG(0);
            levelUI.SetProgressBG(0);
        }

        if(Application.isPlaying)
        {
            // Play and edit mode use separate clearing helpers; Unity's Object.Destroy is not
            // allowed in edit mode.
            levelContainer.DestroyAllChildren();
        }
        else
        {
            levelContainer.DestroyAllChildrenImmediate();
        }
        
        GameObject playerTrackGO = Instantiate(currentLevel.playerTrack.trackPrefab,
            currentLevel.playerTrack.position, Quaternion.Euler(currentLevel.playerTrack.rotation), levelContainer);

        // The car is found by scene search, not through the playerCar field, and is moved to the
        // start of the new track.
        PlayerCarController playerController = FindObjectOfType<PlayerCarController>();
        PathFollower pathFollower = playerController.GetComponent<PathFollower>();
        pathFollower.pathCreator = playerTrackGO.GetComponent<Track>().path;
        pathFollower.GotoStart();

        // Enemies are not created here; Update starts these entries once the state becomes
        // CoreGame, so each createDelay counts from the first tap. Spawns still waiting from the
        // previous level are stopped.
        StopAllCoroutines();
        // A fresh list replaces any entries left unstarted from a previous setup.
        spawnEntries = new List<SpawnEntry>();
        foreach (LevelConfig.EnemyTrackEntry enemyTrackEntry in currentLevel.enemyTracks)
        {
            GameObject enemyTrackGO = Instantiate(enemyTrackEntry.trackPrefab,
            enemyTrackEntry.position, Quaternion.Euler(enemyTrackEntry.rotation), levelContainer);
            foreach (LevelConfig.EnemyEntry entry in enemyTrackEntry.enemies)
            {
                SpawnEntry spawnEntry = new SpawnEntry();
                spawnEntry.entry = entry;
                // Every enemy on the same track shares that track's path.
                spawnEntry.path = enemyTrackGO.GetComponent<Track>().path;
                spawnEntries.Add(spawnEntry);
            }
        }

        // The number of these entries also sets the progress bar's segment count in Setup above.
        foreach (LevelConfig.TrackExtrasEntry entry in currentLevel.pickupPoints)
        {
            Instantiate(entry.trackExtraPrefab,
            entry.position, Quaternion.Euler(entry.rotation), levelContainer);
        }

        foreach (LevelConfig.TrackExtrasEntry entry in currentLevel.deliveryPoints)
        {
            Instantiate(entry.trackExtraPrefab,
            entry.position, Quaternion.Euler(entry.rotation), levelContainer);
        }

        foreach (LevelConfig.TrackExtrasEntry entry in currentLevel.extras)
        {
            Instantiate(entry.trackExtraPrefab,
            entry.position, Quaternion.Euler(entry.rotation), levelContainer);
        }
    }

    /// <summary>
    /// Waits createDelay seconds of scaled time before creating the enemy; StopAllCoroutines in
    /// SetupCurrentLevel cancels any still waiting.
    /// </summary>
    public IEnumerator SpawnEnemy(LevelConfig.EnemyEntry entry, PathCreator path)
    {
        yield return new WaitForSeconds(entry.createDelay);
        InstantiateEnemy(entry, path);
    }

    private void InstantiateEnemy(LevelConfig.EnemyEntry entry, PathCreator path)
    {
        // Created at the origin; GotoStart then moves it onto its path.
        GameObject enemyGO = Instantiate(entry.enemyPrefab, Vector3.zero, Quaternion.identity, levelContainer);
        PathFollower pathFollower = enemyGO.GetComponent<PathFollower>();
        pathFollower.pathCreator = path;
        pathFollower.GotoStart();
    }

    /// <summary>
    /// The player car calls this two seconds after a crash. The first failure of a setup past 30%
    /// of the path gets an ad break and the retry screen. Any other failure ends the game, shows
    /// the result screen and dispatches the failed event.
    /// </summary>
    public void OnLevelFailed()
    {
        if (firstTry && playerCar.PathMovement.GetCurrentProgress() > 0.3f)
        {
            firstTry = false;
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.AdBreak);
            GameManager.Instance.UIManager.ShowRetryScreen(collectedGold);
        }
        else
        {
            DeliveryCarLevelProgressionUI progUI = FindObjectOfType<DeliveryCarLevelProgressionUI>();
            // Sums both bar layers; for example, 1 delivered and 2 picked up reports 3.
            int progressSegment = progUI.currentFGSegment + progUI.currentBGSegment;

            int currentLevel = GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel;

            GameManager.Instance.GameStateManager.SetCurrentState(GameState.GameOver);
            GameManager.Instance.UIManager.ShowResultScreen(currentLevel, collectedGold, 1, false,
                rewardedWatched || playerCar.PathMovement.GetCurrentProgress() <= 0.3f, true);
            GameManager.Instance.GameEventManager.DispatchGameEvent(GameEventType.OnLevelFailed,
                new string[] {
                GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel.ToString(),
                progressSegment.ToString()
                });
        }
    }

    public void OnLevelPassed()
    {
        int currentLevel = GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel;
        GameManager.Instance.GameStateManager.SetCurrentState(GameState.GameOver);
        // Pass and fail both show result screens with the current level number, the collected gold
        // and the rewarded-ad flag.
        GameManager.Instance.UIManager.ShowResultScreen(currentLevel, collectedGold, 1, true, rewardedWatched, false);
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            if(GameManager.Instance.GameStateManager.GetCurrentState()==GameState.MainMenu)
            {
                // GetMouseButtonDown is true only on the press frame, and taps landing on UI are
                // ignored.
                if(Input.GetMouseButtonDown(0)&&!IxmerelExtensions.IsPointerOverUIObject())
                {
                    GameManager.Instance.GameStateManager.SetCurrentState(GameState.CoreGame);
                    GameManager.Instance.GameEventManager.DispatchGameEvent(GameEventType.OnLevelStarted,
                        new string[]
                        {
                            GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel.ToString(),
                            GameManager.Instance.DataManager.GetCurrency().Data.GetCurrencyByID(1).amount.ToString()
                        });
                }
            }
            // Checked again in the same frame, so the tap that starts CoreGame also starts the
            // spawn timers.
            if(GameManager.Instance.GameStateManager.GetCurrentState()==GameState.CoreGame)
            {
                if(spawnEntries.Count>0)
                {
                    foreach(SpawnEntry entry in spawnEntries)
                    {
                        // Each enemy's delay therefore counts from the start of play, not from
                        // level setup.
                        this.StartCoroutine(SpawnEnemy(entry.entry, entry.path));
                    }
                    // Clearing the list makes the spawns start once per setup rather than every
                    // frame.
                    spawnEntries.Clear();
                }
            }
        }
        else
        {
            if(reset)
            {
                // Consumes the flag unless alwaysUpdate keeps it set.
                reset = alwaysUpdate;
                SetupCurrentLevel();
            }
        }
    }
}
