/*
 * Plays configured audio clips as one-shots through a single AudioSource it creates, looking each
 * clip up by numeric ID or by name. Initialize must run first: it stores the settings, fills both
 * lookups from the same clip list and creates the source object. A shared on/off flag, flipped by
 * ToggleSound, gates all playback.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.ContentItems;

namespace Ixmerel.Modules.Sound
{
    public class SoundManager : ISoundManager
    {
        SoundSettings settings;

        AudioSource source;

        Dictionary<int, AudioContentItem> audioItemsByID;

        Dictionary<string, AudioContentItem> audioItemsByName;

        bool isSoundOn = true;

        public AudioSource GetSoundPlayer()
        {
            return source;
        }

        /// <summary>
        /// Does nothing when sound is off or the ID is unknown; PlayOneShot lets overlapping sounds
        /// mix instead of cutting each other off.
        /// </summary>
        public void PlaySoundByID(int audioContentItemID)
        {
            if (!isSoundOn)
            {
                return;
            }
            if (audioItemsByID.ContainsKey(audioContentItemID))
            {
                AudioContentItem item = audioItemsByID[audioContentItemID];
                source.PlayOneShot(item.Audio);
            }
        }

        public void PlaySoundByName(string audioContentItemName)
        {
            if (!isSoundOn)
            {
                return;
            }
            if (audioItemsByName.ContainsKey(audioContentItemName))
            {
                AudioContentItem item = audioItemsByName[audioContentItemName];
                source.PlayOneShot(item.Audio);
            }
        }

        public void Initialize(ISoundSettings settings)
        {
            // The cast throws InvalidCastException if a different ISoundSettings implementation is
            // passed in.
            this.settings = (SoundSettings)settings;

            // Create item lookups
            audioItemsByID = new Dictionary<int, AudioContentItem>();
            audioItemsByName = new Dictionary<string, AudioContentItem>();
            foreach (AudioContentItem item in settings.GetSupportedAudioClips())
            {
                // Dictionary.Add throws on a repeated key, so every clip needs both a unique ID
                // and a unique name.
                audioItemsByID.Add(item.ItemID, item);
                audioItemsByName.Add(item.ItemName, item);
            }

            // Each call to Initialize creates another SoundPlayer object in the scene.
            GameObject soundPlayer = new GameObject();
            soundPlayer.name = "SoundPlayer";
            source = soundPlayer.AddComponent<AudioSource>();
        }

        public ISoundSettings GetSettings()
        {
            return settings;
        }

        public void OnModulesLoaded()
        {
        }

        public void Update(float deltaTime)
        {
        }

        public bool IsSoundOn()
        {
            return isSoundOn;
        }

        public void ToggleSound()
        {
            // Affects only later play requests; clips that have already started keep playing.
            isSoundOn = !isSoundOn;
        }
    }
}
