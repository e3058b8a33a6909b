/*
 * Plays the loading screen's show and hide animations by firing the "IN" and "OUT" animator
 * triggers.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class LoadingScreenView : MonoBehaviour
    {
        public Animator animator;
        public GameObject container;

        public void Show()
        {
            animator.SetTrigger("IN");
        }

        public void Hide()
        {
            animator.SetTrigger("OUT");
        }
    }
}
