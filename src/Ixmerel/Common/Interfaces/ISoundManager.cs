/*
 * Sound module that toggles sound on or off, plays audio content items by ID or name, and exposes
 * its AudioSource.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface ISoundManager : IModule<ISoundSettings>
    {
        bool IsSoundOn();
        void ToggleSound();

        void PlaySoundByID(int audioContentItemID);
        void PlaySoundByName(string audioContentItemName);

        AudioSource GetSoundPlayer();
    }
}
