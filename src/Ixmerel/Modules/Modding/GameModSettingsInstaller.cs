/*
 * A Zenject installer asset that binds its serialized GameModSettings instance as one object under
 * its class and IGameModSettings, which GameManager injects and passes to
 * GameModManager.Initialize.
 */
using UnityEngine;
using Zenject;

namespace Ixmerel.Modules.Modding
{
    [CreateAssetMenu(fileName = "GameModSettingsInstaller", menuName = "Installers/GameModSettingsInstaller")]
    public class GameModSettingsInstaller : ScriptableObjectInstaller<GameModSettingsInstaller>
    {
        [SerializeField]
        private GameModSettings gameModSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<GameModSettings>().FromInstance(this.gameModSettings).AsSingle();
        }
    }
}
