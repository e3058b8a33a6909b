/*
 * Shows a cannon that turns to one of six directions and swaps its sprite and trigger effect on
 * item events. Rotate events tween the rotation transform toward an angle from ANGLES over a fixed
 * time, except the first after Awake, which snaps. Colour and trigger changes happen after the
 * event delay. The returned value tells the caller how long the visual change lasts.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Futurama
{
    public class CannonView : ComponentEventReceiverBase {
        public SpriteRenderer spriteRenderer;
        public Transform rotationTransform;

        public Sprite[] sprites;

        public GameObject triggerEffect;

        private bool _initialized = false;

        /// <summary>
        /// Z angles in degrees, indexed by the "direction" option of a Rotate event, so direction
        /// must be 0 to 5.
        /// </summary>
        public static readonly float[] ANGLES = new float[6] { 0, -63, -117, 180, -243, 63 };

        void Awake() {
            _initialized = false;
            triggerEffect.SetActive(false);
        }

        const float ROTATION_DURATION = 0.3f;

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;

            switch (itemEvent.id) {
                case ItemEventId.Triggered:
                    duration = itemEvent.delay;
                    StartCoroutine(DisplayTriggerEffectDelayed(duration));
                    break;

                case ItemEventId.Activated:
                    triggerEffect.SetActive(false);
                    break;

                case ItemEventId.UpdateColor:
                    duration = itemEvent.delay;
                    StartCoroutine(DelayedUpdateColor(duration, (int) itemEvent.options["color"]));
                    break;

                case ItemEventId.Rotate:
                    int direction = (int)itemEvent.options["direction"];
                    // The first Rotate uses zero duration so the cannon starts already facing its
                    // direction; later ones tween over ROTATION_DURATION.
                    duration = (!_initialized ? 0 : ROTATION_DURATION);
                    StartCoroutine(AnimateRotationCoroutine(ANGLES [direction], duration));
                    _initialized = true;
                    break;
            }

            return duration;
        }

        IEnumerator AnimateRotationCoroutine(float targetAngle, float duration) {
            float startAngle = rotationTransform.rotation.eulerAngles.z;
            float currentTime = 0f;

            // With zero duration the loop is skipped and the final line sets the angle at once;
            // LerpAngle takes the short way round, e.g. 180 to -117 turns through 63 degrees.
            while (currentTime < duration) {
                float angle = Mathf.LerpAngle (startAngle, targetAngle, currentTime / duration);
                rotationTransform.rotation = Quaternion.Euler(0, 0, angle);

                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The exact target is set after the loop because frame-sized time steps stop short of
            // t = 1.
            rotationTransform.rotation = Quaternion.Euler(0, 0, targetAngle);
        }

        IEnumerator DisplayTriggerEffectDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            triggerEffect.SetActive(true);
        }

        IEnumerator DelayedUpdateColor(float delay, int colorIndex) {
            yield return new WaitForSeconds(delay);
            spriteRenderer.sprite = sprites [colorIndex];
        }
    }
}
