/*
 * Zenject installer asset. InstallBindings binds the serialized UISettings instance as one shared
 * object under its own type and each interface it implements, so injecting IUISettings yields
 * these settings.
 */
using Ixmerel.Common.Interfaces;
using Zenject;
using UnityEngine;

namespace Ixmerel.Modules.UI
{
    [CreateAssetMenu(fileName = "UISettingsInstaller", menuName = "Installers/UISettingsInstaller")]
    public class UISettingsInstaller : ScriptableObjectInstaller<UISettingsInstaller>
    {
        [SerializeField]
        private UISettings uiSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<UISettings>().FromInstance(uiSettings).AsSingle();
        }
    }
}
