/*
 * Shows conveyor state with groups of overlay objects indexed by board direction: exits,
 * connections and clockwise or counterclockwise covers. SetActive leaves only the given index
 * active in a group, so -1 hides the whole group. Rotate events also turn the particle container
 * and the particles' start rotation toward the direction. Enabling hides all covers and connection
 * overlays, and every event returns zero duration.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ConveyorView : ComponentEventReceiverBase {
        public GameObject particleContainer;

        public ParticleSystem orientatedParticleSystem;

        public GameObject[] exitOverlays;

        public GameObject[] connectionOverlays;

        public GameObject[] coversCW;

        public GameObject[] coversCCW;
        

        /// <summary>
        /// Degrees between neighbouring directions; a direction index times this, negated, gives
        /// the container angle.
        /// </summary>
        readonly float _angle = 360 / BoardNeighbors.COUNT;

        /// <summary>
        /// Per-direction share of angleOffset added to the particle start rotation, one entry for
        /// each of six directions.
        /// </summary>
        readonly float[] _angleOffsets = new float[] { 0f, 1f, -1f, 0f, 1f, -1f };

        public float angleOffset = 120f;

        void OnEnable() {
            SetActive(-1, coversCW);
            SetActive(-1, coversCCW);
            SetActive(-1, connectionOverlays);
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;
            int index = 0;

            switch (itemEvent.id) {
                case ItemEventId.ConveyorExit:
                    index = (int) itemEvent.options["direction"];
                    SetActive(index, exitOverlays);

                    // An exit with "clear" set also hides every connection overlay.
                    if ((bool)itemEvent.options["clear"]) {
                        SetActive(-1, connectionOverlays);
                    }
                    break;

                case ItemEventId.ConveyorCover:
                    string rotationDirection = (string) itemEvent.options["rotationDirection"];

                    // Any other rotationDirection leaves the covers unchanged.
                    if (rotationDirection == "cw" || rotationDirection == "ccw") {
                        index = (int) itemEvent.options["direction"];
                        SetActive(index, rotationDirection == "cw" ? coversCW : coversCCW);
                    }
                    break;

                case ItemEventId.Rotate:
                    index = (int) itemEvent.options["direction"];
                    float angle = index * -_angle;
                    particleContainer.transform.eulerAngles = new Vector3(0, 0, angle);
                    // Start rotation in radians: container angle plus 180 plus the direction's
                    // share of angleOffset; direction 0 gives (0 + 180 + 0) / 180 * π = π.
                    orientatedParticleSystem.startRotation = (angle + 180 + _angleOffsets[index] * angleOffset) / 180 * Mathf.PI;
                    SetActive(index, connectionOverlays);
                    break;
            }

            return duration;
        }

        void SetActive(int index, GameObject[] gos) {
            for (int i = 0, count = gos.Length; i < count; i++) {
                gos[i].SetActive(i == index);
            }
        }
    }
}
