/*
 * After each swap, uses one of the companion's remaining moves, never going below zero, and
 * charges it by the base charge. MoveEndCompanion switches it to charging when the remaining moves
 * reach zero.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    internal class PostSwapCompanion : Command
    {
        [Inject] public ICompanion companion { get; set; }
        [Inject] public ISettings settings { get; set; }

        public override void Execute()
        {
            DecreaseRemainingMoves();
            companion.Charge(settings.companionBaseCharge);
        }

        protected void DecreaseRemainingMoves()
        {
            if (companion.remainingMoves > 0)
            {
                companion.remainingMoves -= 1;
            }
        }
    }
}
