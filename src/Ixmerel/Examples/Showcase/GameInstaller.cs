/*
 * Acts as a Zenject installer that binds each manager interface to its concrete class with
 * AsSingle. Every injection of, for example, IDataManager from this container receives the same
 * DataManager instance.
 */
using Ixmerel.Modules;
using Ixmerel.Modules.GameEvents;
using Zenject;
using UnityEngine;
using Ixmerel.Common.Interfaces;
using Ixmerel.Modules.GameStates;
using Ixmerel.Modules.DataManagement;
using Ixmerel.Modules.AdManagement;
using Ixmerel.Modules.UI;
using Ixmerel.Modules.Input;
using Ixmerel.Modules.Modding;
using Ixmerel.Modules.Sound;

namespace Ixmerel.Examples.Showcase
{
    public class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // AsSingle creates one instance per container when first resolved, and all later
            // requests reuse it.
            Container.Bind<IInputManager>().To<InputManager>().AsSingle();
            Container.Bind<IGameStateManager>().To<GameStateManager>().AsSingle();
            Container.Bind<IDataManager>().To<DataManager>().AsSingle();
            Container.Bind<IAdManager>().To<AdManager>().AsSingle();
            Container.Bind<IUIManager>().To<UIManager>().AsSingle();
            Container.Bind<IGameEventManager>().To<GameEventManager>().AsSingle();
            Container.Bind<IGameModManager>().To<GameModManager>().AsSingle();
            Container.Bind<ISoundManager>().To<SoundManager>().AsSingle();
        }
    }
}
