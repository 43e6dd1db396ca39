/*
 * Serializable base holding a name, an integer ID and a group string that Unity fills from
 * serialized data. The properties expose them read-only, and each derived content item adds its
 * own fields on top.
 */
using UnityEngine;


namespace Ixmerel.Common.ContentItems
{
    /// <summary>
    /// Base class for all content items
    /// </summary>
    [System.Serializable]
    public class ContentItem
    {
        [SerializeField]
        private string itemName;

        [SerializeField]
        private int itemID;

        [SerializeField]
        private string group;


        public string ItemName
        {
            get { return this.itemName; }
        }

        public int ItemID
        {
            get { return this.itemID; }
        }

        public string Group
        {
            get { return this.group; }
        }
    }
}
