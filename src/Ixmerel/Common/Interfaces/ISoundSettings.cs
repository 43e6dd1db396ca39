/*
 * Lists the audio content items that the sound module can play.
 */
using Ixmerel.Common.ContentItems;
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface ISoundSettings
    {
        List<AudioContentItem> GetSupportedAudioClips();
    }
}
