using Ixmerel.Common.Interfaces;
using UnityEngine;
using Zenject;

namespace Ixmerel.Common
{
    /// <summary>
    /// Entry point to the framework's modules. Zenject fills the fields from the installers'
    /// bindings before the object wakes; Awake initializes every module with its settings and
    /// Update ticks them each frame.
    /// </summary>
    public class GameManager : GenericSingletonClass<GameManager>
    {
        [Inject]
        private IInputManager inputManager;
        [Inject]
        private IGameStateManager gameStateManager;
        [Inject]
        private IDataManager dataManager;
        [Inject]
        private IAdManager adManager;
        [Inject]
        private IUIManager uiManager;
        [Inject]
        private IGameEventManager gameEventManager;
        [Inject]
        private IGameModManager gameModManager;
        [Inject]
        private ISoundManager soundManager;

        [Inject]
        private IUISettings uiSettings;
        [Inject]
        private IAdSettings adSettings;
        [Inject]
        private ISoundSettings soundSettings;
        [Inject]
        private IGameEventSettings gameEventSettings;
        [Inject]
        private IGameModSettings gameModSettings;

        public IInputManager InputManager { get => inputManager; }
        public IGameStateManager GameStateManager { get => gameStateManager; }
        public IDataManager DataManager { get => dataManager; }
        public IAdManager AdManager { get => adManager; }
        public IUIManager UIManager { get => uiManager; }
        public IGameEventManager GameEventManager { get => gameEventManager; }
        public IGameModManager GameModManager { get => gameModManager; }
        public ISoundManager SoundManager { get => soundManager; }

        /// <summary>
        /// Data comes first, so saved data is loaded before any module or Start reads it. The data,
        /// game state and input settings have no members, so those modules get null.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            dataManager.Initialize(null);
            inputManager.Initialize(null);
            gameStateManager.Initialize(null);
            adManager.Initialize(adSettings);
            uiManager.Initialize(uiSettings);
            gameEventManager.Initialize(gameEventSettings);
            gameModManager.Initialize(gameModSettings);
            soundManager.Initialize(soundSettings);

            dataManager.OnModulesLoaded();
            inputManager.OnModulesLoaded();
            gameStateManager.OnModulesLoaded();
            adManager.OnModulesLoaded();
            uiManager.OnModulesLoaded();
            gameEventManager.OnModulesLoaded();
            gameModManager.OnModulesLoaded();
            soundManager.OnModulesLoaded();
        }

        void Update()
        {
            dataManager.Update(Time.deltaTime);
            inputManager.Update(Time.deltaTime);
            gameStateManager.Update(Time.deltaTime);
            adManager.Update(Time.deltaTime);
            uiManager.Update(Time.deltaTime);
            gameEventManager.Update(Time.deltaTime);
            gameModManager.Update(Time.deltaTime);
            soundManager.Update(Time.deltaTime);
        }
    }
}
