/*
 * Content item for a reward: a sprite to show, whether the reward is a currency or an inventory
 * item, and the ID of what is granted.
 */
using UnityEngine;


namespace Ixmerel.Common.ContentItems
{
    [System.Serializable]
    public class RewardContentItem : ContentItem
    {
        /// <summary>
        /// Unity stores rewardType as these integers, so keep the values stable.
        /// </summary>
        public enum RewardTypeEnum
        {
            Currency = 0,
            InventoryItem = 1
        }

        [SerializeField]
        private Sprite rewardItemSprite;

        [SerializeField]
        private RewardTypeEnum rewardType;
        

        /// <summary>
        /// Separate from the base ItemID, which identifies this content item itself.
        /// </summary>
        [SerializeField]
        private int rewardItemID;

        public Sprite RewardItemSprite
        {
            get { return this.rewardItemSprite; }
        }

        public RewardTypeEnum RewardType
        {
            get { return this.rewardType; }
        }

        /// <summary>
        /// The ID of the reward item to add to the player's inventory
        /// </summary>
        public int RewardItemID
        {
            get { return rewardItemID; }
        }
    }
}
