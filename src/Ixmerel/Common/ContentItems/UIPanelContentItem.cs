/*
 * Content item describing a UI panel: the prefabs placed in it, the edge it comes from or whether
 * it fades, start and end percentages, the game states in which it is visible, and layout settings
 * of the kind Unity's layout groups take. Every field is set in the inspector and exposed
 * read-only.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;
using UnityEngine.UI;


namespace Ixmerel.Common.ContentItems
{
    [System.Serializable]
    public class UIPanelContentItem : ContentItem
    {
        /// <summary>
        /// Unity stores panelPosition as these integers 0 to 4, so inserting or reordering members
        /// changes how existing assets read.
        /// </summary>
        public enum PanelPositionEnum
        {
            Top = 0,
            Bottom = 1,
            Left = 2,
            Rigth = 3,
            Fade = 4
        }

        [SerializeField]
        private GameObject[] contentPrefabs;

        [SerializeField]
        private PanelPositionEnum panelPosition;

        /// <summary>
        /// No range or ordering between startPercentage and endPercentage is enforced here.
        /// </summary>
        [SerializeField]
        private float startPercentage;

        [SerializeField]
        private float endPercentage;
        
        [SerializeField]
        private GameState[] visibleStates;

        
        [SerializeField]
        private TextAnchor childAlignment;

        /// <summary>
        /// RectOffset is a class, so Padding hands out the serialized instance itself and edits
        /// through it change this item.
        /// </summary>
        [SerializeField]
        private RectOffset padding;

        [SerializeField]
        private float spacing;
        
        /// <summary>
        /// The arrays are returned as they are, not copied, so callers can alter the item's
        /// contents.
        /// </summary>
        public GameObject[] ContentPrefabs => contentPrefabs;

        public PanelPositionEnum PanelPosition => panelPosition;
        
        public float StartPercentage
        {
            get { return this.startPercentage; }
            
        }

        public float EndPercentage
        {
            get { return endPercentage;  }
        }

        public GameState[] VisibleStates
        {
            get { return this.visibleStates; }
        }

        public TextAnchor ChildAlignment => childAlignment;

        public RectOffset Padding => padding;

        public float Spacing => spacing;
    }
}
