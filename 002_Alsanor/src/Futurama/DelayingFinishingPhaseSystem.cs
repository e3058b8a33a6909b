/*
 * Counts down a finishing-phase delay by the frame delta and removes the DelayFinishingPhase
 * component once the delay drops below zero.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public class DelayingFinishingPhaseSystem : FuturamaSystem
    {
        public DelayingFinishingPhaseSystem() { }

        [Inject]
        public ITimeTicker timeTicker { get; set; }

        protected override int[] GetTypeIds()
        {
            return new int[] { CId.DelayFinishingPhase };
        }

        protected override void Process(Entity item)
        {
            Delay delay = item.GetComponent<Delay>(CId.DelayFinishingPhase);
            delay.delay -= timeTicker.delta;

            // The test is strict, so a value of exactly 0 survives one more tick. With a delay of
            // 0.1 and deltas of 0.05, the delay goes 0.05, then 0, then -0.05, and is removed on
            // the third tick.
            if (delay.delay < 0)
            {
                item.RemoveComponent(CId.DelayFinishingPhase);
            }
        }
    }
}
