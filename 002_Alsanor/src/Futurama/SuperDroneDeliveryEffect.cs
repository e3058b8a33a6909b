/*
 * Flies a drone in from the left to a target converted into UI space, holds it over the target,
 * then flies it out to the right. Init reads targetPosition and index from the options and
 * staggers the start by the index. It also takes the removal time from
 * SuperDroneDeliveryEffectTiming.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Signals;

namespace Alsanor.Futurama{
    public class SuperDroneDeliveryEffect : BaseBoostEffect {

        public Animator animator;

        private readonly Vector3 START_POSITION_OFFSET = new Vector3(-2200f, 200f, 0);
        private readonly Vector3 END_POSITION_OFFSET = new Vector3(1800f, 200f, 0);

        public override void Init(IDictionary<string, object> options) {
            base.Init(options);

            var targetPosition = (Vector3)options["targetPosition"];
            var pos = ToUISpace(targetPosition);
            // The drone starts 2200 units left of and 200 above the target, and ends 1800 right of
            // and 200 above it.
            transform.localPosition = pos + START_POSITION_OFFSET;

            int spawnIndex = (int)options["index"];

            secondsUntilRemove = SuperDroneDeliveryEffectTiming.GetFullDuration(spawnIndex);

            var sequence = DOTween.Sequence();
            // For example, index 2 waits 0.5 + 0.2 × 2 = 0.9 s before flying in.
            sequence.SetDelay(SuperDroneDeliveryEffectTiming.INITIAL_DELAY + SuperDroneDeliveryEffectTiming.JITTER * spawnIndex);
            sequence.Append(transform.DOMove(pos, SuperDroneDeliveryEffectTiming.FLIGHT_DURATION)
            .SetEase(Ease.OutCubic).OnComplete(OnReachTarget).OnStart(
                () => {
                    animator.SetTrigger("FlyIn");
                })                                                                      );

            // SetDelay on this tween holds the drone over the target for BEAM_DURATION after the
            // Activate trigger and before FlyOut.
            sequence.Append(transform.DOLocalMove(pos + END_POSITION_OFFSET, SuperDroneDeliveryEffectTiming.FLIGHT_DURATION)
            .SetDelay(SuperDroneDeliveryEffectTiming.BEAM_DURATION)
            .SetEase(Ease.InCubic).OnStart(
                () => {
                    animator.SetTrigger("FlyOut");
                })                                                   );

            sequence.Play();
        }

        private void OnReachTarget() {
            animator.SetTrigger("Activate");
        }

        public override float GetDuration(IDictionary<string, object> options) {
            var index = (int)options["index"]; 
            return SuperDroneDeliveryEffectTiming.GetFullDuration(index);
        }

    }
}
