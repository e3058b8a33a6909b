/*
 * On activation, moves a single body part along a path of move steps: it is placed at the first
 * step, shown, tweened to each later step one step duration apart, then hidden. The returned
 * duration is the number of steps times the step duration plus a one-second finishing delay. Reset
 * hides the body part.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Futurama {

    class SnakeView : ComponentEventReceiverBase {

        private const float FINISHING_DELAY = 1.0f;

        public GameObject _bodyPartView;

        private float _stepDuration;

        public override float OnEvent(ItemEvents.Event itemEvent) {

            float duration = 0f;

            if (itemEvent.id == ItemEventId.Activated) {

                List<MoveStep> path = (List<MoveStep>)itemEvent.options["path"];
                _stepDuration = (float)itemEvent.options["duration"];

                // Step targets are made relative to this view by subtracting its local position.
                _bodyPartView.transform.localPosition = (Vector3)path[0].targetPosition - transform.localPosition;

                StartCoroutine(PlayEffect(path));
                duration = path.Count * _stepDuration + FINISHING_DELAY;
            }

            return duration;
        }

        IEnumerator PlayEffect(List<MoveStep> path) {

            _bodyPartView.SetActive(true);
            // With 3 steps of 0.2 seconds: wait 0.2, then 0.2 before each of the two moves, then
            // 0.2 before hiding, 0.8 seconds in all, within the returned 3 * 0.2 + 1 = 1.6.
            yield return new WaitForSeconds(_stepDuration);

            for (int stepIndex = 1; stepIndex < path.Count; stepIndex++) {
                yield return new WaitForSeconds(_stepDuration);
                _bodyPartView.transform.DOLocalMove((Vector3)path[stepIndex].targetPosition - transform.localPosition, _stepDuration);
            }
            yield return new WaitForSeconds(_stepDuration);
            _bodyPartView.SetActive(false);
        }

        public override void Reset() {
            _bodyPartView.SetActive(false);
        }
    }
}
