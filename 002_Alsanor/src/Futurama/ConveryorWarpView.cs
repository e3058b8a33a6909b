/*
 * Plays the bundle's first clip for a warp-out and its second for a warp-in on the conveyor's
 * Animation after the event's delay; it always returns 0, so callers do not wait for it.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ConveryorWarpView : ComponentEventReceiverBase {
        public Animation warpAnimation;
        public AnimationClipBundle clips;

        public override float OnEvent(ItemEvents.Event itemEvent) {
            switch (itemEvent.id) {
                case ItemEventId.ConveyorWarpOut:
                    StartCoroutine(PlayClipDelayedRoutine(clips.clips[0], itemEvent.delay));
                    break;
                case ItemEventId.ConveyorWarpIn:
                    StartCoroutine(PlayClipDelayedRoutine(clips.clips[1], itemEvent.delay));
                    break;
            }
            return 0f;
        }

        IEnumerator PlayClipDelayedRoutine(AnimationClip clip, float delay) {
            yield return new WaitForSeconds(delay);
            // A bundle clip is added to the Animation under its own name on first use, so Play can
            // find it by that name.
            if (warpAnimation.GetClip(clip.name) == null)
                warpAnimation.AddClip(clip, clip.name);
            warpAnimation.Play(clip.name);
        }
    }
}
