/*
 * Shows or hides a panel through the Show and Hide animator triggers. UIManager picks one of the
 * two by checking visibleStates.
 */
using Ixmerel.Common.Interfaces;
using UnityEngine;

namespace Ixmerel.Modules.UI
{
    [RequireComponent(typeof(Animator))]
    public class UINavigationTarget : MonoBehaviour
    {        
        public GameState[] visibleStates;
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        internal void ShowUI()
        {
            // Clearing the opposite trigger stops a pending Hide from firing after this Show.
            animator.ResetTrigger("Hide");
            animator.SetTrigger("Show");
        }

        internal void HideUI()
        {
            animator.ResetTrigger("Show");
            animator.SetTrigger("Hide");
        }
    }
}
