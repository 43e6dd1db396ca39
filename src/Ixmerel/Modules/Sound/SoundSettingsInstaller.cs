/*
 * Zenject installer asset that binds the sound settings configured on it as one shared instance.
 * That instance resolves both as SoundSettings and as each interface it implements, such as
 * ISoundSettings.
 */
using UnityEngine;
using Zenject;

namespace Ixmerel.Modules.Sound
{
    [CreateAssetMenu(fileName = "SoundSettingsInstaller", menuName = "Installers/SoundSettingsInstaller")]
    public class SoundSettingsInstaller : ScriptableObjectInstaller<SoundSettingsInstaller>
    {
        [SerializeField]
        SoundSettings soundSettings;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SoundSettings>().FromInstance(soundSettings).AsSingle();
        }
    }
}
