/*
 * On an UpdateActive event, sets every listed child object active or inactive from the boolean
 * under "value" in the event options. Every event, handled or not, returns only its delay.
 */
using UnityEngine;

namespace Alsanor.Futurama {
    public class ActivateDeactivateComponent : ComponentEventReceiverBase {
        public GameObject[] childrenToDisable = new GameObject[0];

        public override float OnEvent(ItemEvents.Event itemEvent) {
            float duration = 0f;

            if (itemEvent.id == ItemEventId.UpdateActive) {
                SetActiveForChildren((bool) itemEvent.options["value"]);
            }

            return (duration + itemEvent.delay);
        }

        void SetActiveForChildren(bool active) {
            foreach (GameObject g in childrenToDisable) {
                g.gameObject.SetActive(active);
            }
        }
    }
}
