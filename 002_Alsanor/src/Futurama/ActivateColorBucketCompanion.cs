/*
 * Runs a companion effect that shakes the camera and then defers to the ink base class, overriding
 * its hooks for which cells to affect, how long each step waits, and what effect each cell gets.
 * The cells run from the activated one southwards to the board edge. Each cell gets a colored
 * bucket effect, and a hide event when its old item is replaced.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    public class ActivateColorBucketCompanion : ActivateInkBaseCompanion
    {
        private const float BASE_DELAY = .3f;
        private const float EFFECT_HIT_DELAY = .25f;
        private const float CAMERA_SHAKE_DURATION = .15f;

        [Inject] public IColors colors { get; set; }
        [Inject] public TriggerCameraShakeSignal triggerCameraShake { get; set; }
        
        public override void Execute()
        {
            // The shake starts after the same hit delay that the step and effect timings below are
            // built around.
            triggerCameraShake.Dispatch(EFFECT_HIT_DELAY, CAMERA_SHAKE_DURATION);
            base.Execute();
        }

        protected override IList<int> CollectIndices(int activatedIndex)
        {
            var indices = new List<int>();
            
            // Only the south direction is walked.
            CollectInDirection(activatedIndex, BoardNeighbors.SOUTH, indices);

            return indices;
        }

        protected void CollectInDirection(int start, int direction, IList<int> indices)
        {
            // The walk ends once GetNeighborIndex yields a negative index, at the board edge.
            // Contains keeps an index from being added twice.
            for (var i = start; i >= 0; i = board.GetNeighborIndex(i, direction))
            {
                if (!indices.Contains(i))
                    indices.Add(i);
            }
        }

        protected override float GetStepDelay(int stepIndex)
        {
            // Delay grows linearly with the step. With a step duration of 0.1, step 2 waits 0.1 *
            // 2 + 0.25 + 0.3 = 0.75.
            return settings.view.colorBucketStepDuration * stepIndex + EFFECT_HIT_DELAY + BASE_DELAY;
        }

        protected override void AddEffect(Entity oldItem, Entity newItem, ColorId colorId, float stepDelay)
        {
            var itemEvents = oldItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var effectEvent = new ItemEvents.Event {id = ItemEventId.ColorBucketEffect};
            effectEvent.options["color"] = colors.GetColor(colorId);
            effectEvent.AddBaseDelay(oldItem);
            // Starts the visual effect one hit delay before the item's base delay, so the effect
            // leads the hit.
            effectEvent.delay -= EFFECT_HIT_DELAY;
            itemEvents.events.Add(effectEvent);

            // A hide event is queued only when a different item takes the cell, timed to that
            // cell's step delay.
            if (oldItem != newItem)
            {
                var itemEvent = oldItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
                var hideItemEvent = new ItemEvents.Event {id = ItemEventId.Hide};
                hideItemEvent.delay = stepDelay;
                itemEvent.events.Add(hideItemEvent);
            }

            audioService.Play(AudioId.CharacterIndividualAction, level.characterId, -1, effectEvent.delay, 0f);
        }
    }
}
