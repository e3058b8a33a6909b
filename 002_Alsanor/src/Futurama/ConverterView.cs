/*
 * Shows a converter item: an Update event sets its sprite from the map entry whose id matches the
 * "type" option, and an ActivateConverter event plays the "activate_converter" clip after the
 * event delay, which is also returned as the duration.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    [RequireComponent (typeof(Animation))]
    public class ConverterView : ComponentEventReceiverBase {
        public SpriteRenderer spriteRenderer = null;

        public ItemTypeMap[] map = null;

        private Animation _animation;

        void Awake() {
            _animation = GetComponent<Animation>();
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;

            switch (itemEvent.id) {
                case ItemEventId.Update:
                    string key = itemEvent.options ["type"] as string;
                    // A type with no matching entry leaves the sprite unchanged; with duplicate
                    // ids the first entry wins.
                    foreach (ItemTypeMap itemTypeMap in map) {
                        if (itemTypeMap.id == key) {
                            spriteRenderer.sprite = itemTypeMap.sprite;
                            break;
                        }
                    }
                    break;

                case ItemEventId.ActivateConverter:
                    duration = itemEvent.delay;
                    StartCoroutine(AnimateDelayed(duration));
                    break;
            }
            return duration;
        }

        IEnumerator AnimateDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            // PlayMode.StopAll stops other clips on this Animation so the activation clip plays on
            // its own.
            _animation.Play("activate_converter", PlayMode.StopAll);
        }
    }
}
