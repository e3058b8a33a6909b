/*
 * Advances each entity along its MovePath every run by the ticker's delta, tweening ScreenPosition
 * between the previous and current steps. Steps whose time, shifted by the path delay, has passed
 * are skipped, so several can be consumed in one run. Upcoming wait steps have their times pulled
 * toward the present. When the path runs out, the entity snaps to the last target, MovePath is
 * removed, and an optional Bounce is played.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class MoveSystem : SolvovioSystem
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        protected override int[] GetTypeIds()
        {
            return new[]
            {
                CId.MovePath,
                CId.ScreenPosition
            };
        }

        protected override void Process(Entity item)
        {
            MovePath movePath = item.GetComponent<MovePath>(CId.MovePath);
            movePath.currentTime += timeTicker.delta;
            var nextStep = movePath.currentStep;
            while(nextStep != null)
            {
                // Step target times are relative to the path, so the path's delay is added before
                // comparing with elapsed time.
                if(movePath.currentTime < nextStep.targetTime + movePath.delay)
                {
                    var prevStep = movePath.previousStep;
                    if(prevStep != null)
                    {
                        // This is the time elapsed inside the current segment, measured from the
                        // previous step's shifted target time.
                        float currentTime = movePath.currentTime - (prevStep.targetTime + movePath.delay);
                        float duration = nextStep.targetTime - prevStep.targetTime;
                        Vector2 from = prevStep.targetPosition;
                        Vector2 to = nextStep.targetPosition;
                        // The first segment (step index 0 or 1) uses a quadratic ease-in. Later
                        // segments move linearly.
                        bool easeIn = movePath.currentStepIndex <= 1;
                        float x = TweenPosition(currentTime, duration, to.x, from.x, easeIn);
                        float y = TweenPosition(currentTime, duration, to.y, from.y, easeIn);
                        UpdatePosition(item, x, y);
                    }
                    break;
                }

                nextStep = movePath.AdvanceToNextStep();

                // update target time of upcoming waits
                const float transitionFactor = 0.4f;
                if(nextStep != null && nextStep.isWaitStep)
                {
                    // Blends the wait's planned time with the current path time. Example: a
                    // current path time of 2.0 and a planned wait at 3.0 give 0.6 × 2.0 + 0.4 ×
                    // 3.0 = 2.4.
                    nextStep.targetTime = (1 - transitionFactor) * (movePath.currentTime - movePath.delay) + transitionFactor * nextStep.targetTime;
                }
            }
            // The path is finished, so the entity snaps to the last reached target to remove any
            // leftover tween error.
            if(nextStep == null)
            {
                Vector2 targetPos = movePath.previousStep.targetPosition;
                UpdatePosition(item, targetPos.x, targetPos.y);

                item.RemoveComponent(CId.MovePath);
                if(item.HasComponent(CId.Bounce))
                {
                    Bounce(item);
                }
            }
        }

        /// <summary>
        /// The ease-in branch runs QuadEaseIn from 0 over the full distance and adds the start. The
        /// linear branch uses Mathf.Lerp, which clamps its fraction to 0–1. Example: start 0,
        /// target 10, time 1 of duration 2 gives 5 linearly.
        /// </summary>
        private float TweenPosition(float currentTime, float duration, float targetPos, float startPos, bool easeIn)
        {
            if(easeIn)
            {
                float delta = Equations.QuadEaseIn(currentTime, duration, 0, targetPos - startPos);
                return startPos + delta;
            }
            else
            {
                return Mathf.Lerp(startPos, targetPos, currentTime / duration);
            }
        }

        private void UpdatePosition(Entity item, float x, float y)
        {
            ScreenPosition screenPosition = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
            screenPosition.x = x;
            screenPosition.y = y;
            // UpdateScreenPosition flags the entity so the new coordinates are pushed on.
            item.EnsureComponent(CId.UpdateScreenPosition);
        }

        /// <summary>
        /// Queues a Bounce event and a Trickling sound, then removes Bounce so it plays once per
        /// finished path.
        /// </summary>
        private void Bounce(Entity item)
        {
            ItemEvents events = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event itemEvent = new ItemEvents.Event()
            {
                id = ItemEventId.Bounce
            };
            events.events.Add(itemEvent);

            PlaySound bounceSound = item.AddComponent<PlaySound>(CId.PlaySound);
            bounceSound.audioId = AudioId.Trickling;
            
            item.RemoveComponent(CId.Bounce);
        }
    }
}
