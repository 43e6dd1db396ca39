/*
 * Serializable holder for the list of audio clips the sound manager can play. The getter returns
 * the serialized list itself, so any change made through it changes these settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.ContentItems;

namespace Ixmerel.Modules.Sound
{
    [Serializable]
    public class SoundSettings : ISoundSettings
    {
        [SerializeField]
        private List<AudioContentItem> supportedAudioClips;

        public List<AudioContentItem> GetSupportedAudioClips()
        {
            return supportedAudioClips;
        }
    }
}
