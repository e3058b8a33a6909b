/*
 * Reacts to item events by waiting the event's delay and then either playing one clip or stopping
 * the Animation component and deactivating the listed child objects. Initial chooses between those
 * two branches from activatedOnStart, while Activated and Deactivated force them. The Animation is
 * looked up in Awake, so it must sit on the same object before any event arrives.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama {
    public class ActivateDeactivateAnimationComponent : ComponentEventReceiverBase {
        private Animation _animationComponent = null;

        public AnimationClip clipToPlayWhenActivated;

        public GameObject[] childrenToDisable = new GameObject[0];

        public bool activatedOnStart = true;

        private void Awake() {
            _animationComponent = GetComponent<Animation> ();
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;

            if (itemEvent.id == ItemEventId.Initial) {
                StartCoroutine(PlayAnimationDelayed(itemEvent.delay, activatedOnStart));
            }
            else if (itemEvent.id == ItemEventId.Activated) {
                StartCoroutine(PlayAnimationDelayed(itemEvent.delay, true));
            }
            else if (itemEvent.id == ItemEventId.Deactivated) {
                StartCoroutine(PlayAnimationDelayed(itemEvent.delay, false));
            }

            // duration stays 0, so the result is just the event's delay: a delay of 0.4 returns
            // 0.4.
            return (duration + itemEvent.delay);
        }

        IEnumerator PlayAnimationDelayed(float delay, bool activated) {
            yield return new WaitForSeconds(delay);

            if (activated) {
                _animationComponent.Play(clipToPlayWhenActivated.name);
            }
            else {
                _animationComponent.Stop();
                foreach (GameObject g in childrenToDisable) {
                    g.gameObject.SetActive(false);
                }
            }
        }
    }
}
