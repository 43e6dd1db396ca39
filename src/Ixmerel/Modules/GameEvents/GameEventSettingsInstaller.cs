/*
 * A Zenject installer asset that binds its serialized GameEventSettings instance as one object
 * under both its class and IGameEventSettings, which GameManager's injected field receives.
 */
using UnityEngine;
using Zenject;

namespace Ixmerel.Modules.GameEvents
{
    [CreateAssetMenu(fileName = "GameEventSettingsInstaller", menuName = "Installers/GameEventSettingsInstaller")]
    public class GameEventSettingsInstaller : ScriptableObjectInstaller<GameEventSettingsInstaller>
    {
        [SerializeField]
        private GameEventSettings gameEventSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<GameEventSettings>().FromInstance(this.gameEventSettings).AsSingle();
        }
    }
}
