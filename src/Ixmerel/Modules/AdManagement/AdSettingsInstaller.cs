/*
 * Zenject ScriptableObject installer that binds the inspector-configured AdSettings instance as
 * one shared object under its own type and every interface it implements, IAdSettings included.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;
using Zenject;

namespace Ixmerel.Modules.AdManagement
{
    [CreateAssetMenu(fileName = "AdSettingsInstaller", menuName = "Installers/AdSettingsInstaller")]
    public class AdSettingsInstaller : ScriptableObjectInstaller<AdSettingsInstaller>
    {
        [SerializeField]
        private AdSettings adSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<AdSettings>().FromInstance(this.adSettings).AsSingle();
        }
        
    }
}
