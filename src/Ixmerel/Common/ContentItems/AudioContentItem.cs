/*
 * Content item that adds one inspector-set audio clip, exposed read-only, to the shared base
 * fields.
 */
using UnityEngine;

namespace Ixmerel.Common.ContentItems
{    
    [System.Serializable]
    public class AudioContentItem : ContentItem
    {
        [SerializeField]
        private AudioClip audio;
        

        public AudioClip Audio
        {
            get { return audio; }
        }
    }
}
