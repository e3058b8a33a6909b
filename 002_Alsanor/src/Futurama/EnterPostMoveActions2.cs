/*
 * Moves every item and cover on a conveyor field one step along that conveyor's path during the
 * user's turn, then enters the PostMoveActions2 phase. HandleConveyor first collects all moves.
 * Ordinary steps become animated MoveItemTo dispatches. The last cell of a non-looping path
 * becomes a warp: warp events and two queued Moving animations are added directly on the entity.
 * Board positions are rewritten only after the scan, so an item moved to a later index is not
 * found and moved again in the same pass.
 */
using Alsanor.Futurama;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class EnterPostMoveActions2 : Command
    {
        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public IBoard board { get; set; }


        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IRound round { get; set; }

        const float MOVE_DURATION = 0.5f;

        public override void Execute()
        {
            this.HandleConveyor();

            this.phases.Enter(PhaseType.PostMoveActions2);
        }

        public void HandleConveyor()
        {
            var moveItems = new System.Collections.Generic.List<MoveItemData>();
            var warpMoveItems = new System.Collections.Generic.List<MoveItemData>();
            // Set for any conveyor field on the user's turn, even one holding nothing movable, so
            // the belt sound can play with no item moving.
            var anyMoving = false;

            foreach (var index in this.board.allIndices)
            {
                var field = this.board.GetItemAt(LayerId.Fields, index);
                if (field.HasComponent(CId.Conveying) && this.round.currentPlayerType == PlayerTypeId.User)
                {
                    anyMoving = true;
                    var conveying = field.GetComponent<Conveying>(CId.Conveying);
                    var originIndex = conveying.path.indices[conveying.index];
                    // The modulo wraps to the path start, e.g. length 4 at index 3 gives
                    // indices[0]; for a non-looping path that case is the warp, which does not use
                    // this target.
                    var targetIndex = conveying.path.indices[(conveying.index + 1) % conveying.path.length];
                    var isWarping = !conveying.path.isLoop && conveying.index == conveying.path.indices.Count - 1;

                    // Items and covers on the cell ride the belt together; entities without
                    // BoardPosition are skipped below.
                    var itemsToMove = new Entity[] {
                        this.board.GetItemAt(LayerId.Items, index), this.board.GetItemAt(LayerId.Covers, index)
                    };

                    foreach (var itemToMove in itemsToMove)
                    {
                        if (itemToMove.HasComponent(CId.BoardPosition))
                        {
                            if (isWarping)
                            {
                                var warpOutEvent = new ItemEvents.Event() { id = ItemEventId.ConveyorWarpOut, delay = 0.0f };
                                // The 0.25 delay matches the duration of the first Moving segment
                                // built in AddWarpMove.
                                var warpInEvent = new ItemEvents.Event() { id = ItemEventId.ConveyorWarpIn, delay = 0.25f };

                                var itemEvents = itemToMove.EnsureComponent<ItemEvents>(CId.ItemEvents);
                                itemEvents.events.Add(warpOutEvent);
                                itemEvents.events.Add(warpInEvent);

                                var warpMoveItem = this.AddWarpMove(itemToMove, conveying);
                                warpMoveItems.Add(warpMoveItem);

                            }
                            else {
                                // updateBoardPosition is false because the board is updated
                                // directly in the dispatch loop below.
                                moveItems.Add(new MoveItemData() { item = itemToMove, originIndex = originIndex, targetIndex = targetIndex, duration = MOVE_DURATION, updateBoardPosition = false, delay = 0.0f });
                            }
                        }

                    }
                }
            }

            for (int i = 0, n = moveItems.Count; i < n; ++i)
            {
                var moveItem = moveItems[i];
                this.moveItemTo.Dispatch(moveItem);
                this.UpdateBoardPosition(moveItem.item, moveItem.targetIndex);
            }

            // Warped items get no MoveItemTo dispatch; their motion comes from the Moving
            // components, and their board index jumps to the path start.
            for (int i = 0, n = warpMoveItems.Count; i < n; ++i)
            {
                var warpMoveItem = warpMoveItems[i];
                this.UpdateBoardPosition(warpMoveItem.item, warpMoveItem.targetIndex);
            }

            if (anyMoving)
            {
                this.audioService.Play(AudioId.TriggerConveyorBelt, CharacterId.Default, -1, 0, 0);
            }
        }

        /// <summary>
        /// Builds a two-part warp animation. First the item slides from the last cell to half a
        /// cell beyond it, away from the second-to-last cell. Then it slides from half a cell
        /// before the first cell into that cell. Example: first cell at x=0 and second at x=100
        /// gives an intermediate x of -50. moving2 is added first so it plays first. The returned
        /// data targets indices[0].
        /// </summary>
        private MoveItemData AddWarpMove(Entity itemToMove, Conveying conveying)
        {
            var from = conveying.path.indices[0];
            var to = conveying.path.indices[1];

            var fromPos = this.BoardIndexToScreenPos(from);
            var toPos = this.BoardIndexToScreenPos(to);
            var intermediatePos = fromPos + (fromPos - toPos) / 2;

            var moving1 = new Moving() { startX = intermediatePos.x, startY = intermediatePos.y, targetX = fromPos.x, targetY = fromPos.y, duration = 0.25f };

            var from2 = conveying.path.indices[conveying.path.length - 1];
            var to2 = conveying.path.indices[conveying.path.length - 2];

            var fromPos2 = this.BoardIndexToScreenPos(from2);
            var toPos2 = this.BoardIndexToScreenPos(to2);
            var intermediatePos2 = fromPos2 + (fromPos2 - toPos2) / 2;

            var moving2 = new Moving() { startX = fromPos2.x, startY = fromPos2.y, targetX = intermediatePos2.x, targetY = intermediatePos2.y, duration = 0.25f };

            AddMovingComponent(itemToMove, moving2);
            AddMovingComponent(itemToMove, moving1);

            return new MoveItemData() { item = itemToMove, targetIndex = from };
        }

        /// <summary>
        /// If a Moving is already active, the new one waits in MovingQueue instead of replacing it.
        /// ScreenPosition and the UpdateScreenPosition marker are ensured so the animation is
        /// picked up.
        /// </summary>
        static void AddMovingComponent(Entity item, Moving component)
        {
            if (item.HasComponent(CId.Moving))
            {
                var movingQueue = item.EnsureComponent<MovingQueue>(CId.MovingQueue);
                movingQueue.queue.Enqueue(component);
            }
            else
            {
                item.AddComponent(CId.Moving, component);
            }
            item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
            item.EnsureComponent(CId.UpdateScreenPosition);
        }

        /// <summary>
        /// Writes the new index into both the component and the board layer named by the
        /// component's layerId.
        /// </summary>
        void UpdateBoardPosition(Entity item, int targetIndex)
        {
            var boardPosition = item.GetComponent<BoardPosition>(CId.BoardPosition);
            boardPosition.index = targetIndex;
            board.SetItemAt(boardPosition.layerId, item, targetIndex);
        }

        private UnityEngine.Vector2 BoardIndexToScreenPos(int boardIndex)
        {
            // Screen Y depends on both grid row and column, so GetScreenY takes both.
            return new UnityEngine.Vector2(board.GetScreenX(board.GetGridX(boardIndex)), board.GetScreenY(board.GetGridY(boardIndex), board.GetGridX(boardIndex)));
        }
    }
}
