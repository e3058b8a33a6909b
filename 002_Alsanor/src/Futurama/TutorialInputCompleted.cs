/*
 * When tutorial input is completed, every tutorial overlay item is faded to alpha 0 over 0.3 and
 * flagged for an opacity update.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class TutorialInputCompleted : strange.extensions.command.impl.Command
    {
        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            TweenCoverOpacity();
        }

        private void TweenCoverOpacity()
        {
            for (var i = 0; i < board.count; i++)
            {
                var item = board.GetItemAt(LayerId.Tutorial, i);
                if (!board.IsNullEntity(item))
                {
                    var opacity = item.EnsureComponent<Opacity>(CId.Opacity);
                    // Once a cover's alpha is 0, AdvanceTutorial no longer preserves it and
                    // reinitializes it on the next step.
                    opacity.alpha = 0f;
                    opacity.tweenTime = 0.3f;

                    // UpdateOpacity is what signals that the new target alpha and tween time
                    // should be applied.
                    item.EnsureComponent(CId.UpdateOpacity);
                }
            }
        }
    }
}
