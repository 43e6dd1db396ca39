/*
 * Content item describing a currency: an icon sprite and whether it counts as soft or premium,
 * both serialized and read-only.
 */
using UnityEngine;

namespace Ixmerel.Common.ContentItems
{
    [System.Serializable]
    public class CurrencyContentItem : ContentItem
    {
        /// <summary>
        /// Unity stores enum fields as their integer values, so changing 0 or 1 changes how saved
        /// assets read back.
        /// </summary>
        public enum CurrencyTypeEnum
        {
            SoftCurrency = 0,
            PremiumCurrency = 1
        }
        
        
        [SerializeField]
        private Sprite iconSprite;

        [SerializeField]
        private CurrencyTypeEnum currencyType;

        
        
        public Sprite IconSprite
        {
            get { return iconSprite; }
        }

        public CurrencyTypeEnum CurrencyType => currencyType;
    }
}
