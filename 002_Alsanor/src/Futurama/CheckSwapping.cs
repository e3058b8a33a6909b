/*
 * Decides whether the swap in the current move stands or is undone. Each swapped cell is first
 * checked for AlwaysSwappable, and such an item is tagged Activated with its partner's index and
 * color. Then combos touching either cell are collected. A swap that yields a combo or involves an
 * always-swappable item starts the move and hands the combos on for processing. Any other swap
 * counts as illegal: it plays a hint or an error response and is reverted.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class CheckSwapping : Command
    {
        [Inject]
        public ICurrentMove move { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        [Inject]
        public TutorialInputCompletedSignal tutorialInputComplete { get; set; }

        [Inject]
        public FindCombosSignal findCombos { get; set; }

        [Inject]
        public RevertSwappingSignal revertSwapping { get; set; }

        [Inject]
        public ProcessCombosSignal processCombos { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ShowGameMessageSignal showGameMessage { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public InitMoveSignal initMove { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        public override void Execute()
        {
            // Both checks are separate statements, so both run. If both cells are
            // always-swappable, each one gets its own Activated component pointing at the other.
            bool originIsAlwaysSwappable = HandleIsAlwaysSwappable(move.origin, move.target);
            bool targetIsAlwaysSwappable = HandleIsAlwaysSwappable(move.target, move.origin);

            // This search starts only from the two swapped cells. Combos elsewhere on the board
            // are not collected here.
            IList<Combo> combos = FindCombos(move.origin, move.target);

            bool alwaysSwappableExists = originIsAlwaysSwappable || targetIsAlwaysSwappable;
            if (combos.Count > 0 || alwaysSwappableExists)
            {
                // The combo list may be empty when only an always-swappable item made the swap
                // legal. initMove is dispatched before the combos are handed on.
                initMove.Dispatch();
                processCombos.Dispatch(combos, true);
                // Tutorial input completes only on an accepted swap, never on a reverted one.
                if (tutorial.isActive)
                {
                    tutorialInputComplete.Dispatch();
                }
            }
            else
            {
                HandleIllegalSwap();
                revertSwapping.Dispatch();
            }
        }

        /// <summary>
        /// The counter is never reset here, so once the threshold is reached every later illegal
        /// swap shows the hint. For example, with a threshold of 3, swaps 1 and 2 play IllegalSwap,
        /// and swap 3 onward shows the hint and plays Match4Hint.
        /// </summary>
        private void HandleIllegalSwap()
        {
            round.illegalMoves++;
            if (round.illegalMoves >= settings.progressive.current.illegalMovesBeforeShowingHint)
            {
                int secondsBeforeCollapsing = 0;
                showGameMessage.Dispatch(GameMessageType.Hint, secondsBeforeCollapsing);

                audioService.Play(AudioId.Match4Hint, CharacterId.Default);
            }
            else
            {

                audioService.Play(AudioId.IllegalSwap);
            }
        }

        /// <summary>
        /// index is the cell being tested and fromIndex is its swap partner. The Activated
        /// component stores the partner's index and current color.
        /// </summary>
        private bool HandleIsAlwaysSwappable(int index, int fromIndex)
        {
            var item = board.GetItemAt(LayerId.Items, index);
            bool isAlwaysSwappable = item.HasComponent(CId.AlwaysSwappable);
            if (isAlwaysSwappable)
            {
                var comp = item.AddComponent<Activated>(CId.Activated);
                comp.fromIndex = fromIndex;
                comp.color = GetColor(fromIndex);
            }
            return isAlwaysSwappable; ;
        }

        /// <summary>
        /// Returns ColorId.None when the item at index has no ItemColor, for example a partner that
        /// carries no color.
        /// </summary>
        private ColorId GetColor(int index)
        {
            var itemAt = board.GetItemAt(LayerId.Items, index);
            var color = ColorId.None;
            if (itemAt.HasComponent(CId.ItemColor))
            {
                color = itemAt.GetComponent<ItemColor>(CId.ItemColor).id;
            }
            return color;
        }

        /// <summary>
        /// The dispatch fills the combos list that is returned. quitEarly is false, so every
        /// qualifying group touching either index is kept.
        /// </summary>
        private IList<Combo> FindCombos(int originIndex, int targetIndex)
        {
            IList<Combo> combos = new List<Combo>();
            List<int> indices = new List<int>();
            indices.Add(originIndex);
            indices.Add(targetIndex);
            findCombos.Dispatch(combos, indices, false);

            return combos;
        }
    }
}
