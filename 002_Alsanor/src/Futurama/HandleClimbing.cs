/*
 * Moves climbing items up the board once per turn while the climber flag is set, and reports
 * through didClimb whether any moved. Each climber tries north first, then the two upper diagonals
 * in random order. It follows portal exits and skips over window runs. It takes the first neighbor
 * it can enter by swapping, by breaking a magnet, or by destroying the stack there. A climber
 * whose every neighbor is a lose condition is added to climbersReachedTop. Items moved this pass
 * are tracked so none moves twice.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class HandleClimbing : Command
    {
        /// <summary>
        /// This list is shuffled in place on every GetNeighbors call, so the diagonal order changes
        /// per climber.
        /// </summary>
        private IList<int> _upperDiagonals = new List<int>{BoardNeighbors.NORTH_EAST, BoardNeighbors.NORTH_WEST};

        [Inject] public ReturnValue<bool> didClimb { get; set; }
        [Inject] public IClimber climber { get; set; }
        [Inject] public IItemFactory itemFactory { get; set; }
        [Inject] public IBoard board { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public IEntityCache itemCache { get; set; }
        [Inject] public ScoreItemHitsSignal scoreItemHits { get; set; }
        [Inject] public RemoveAndScoreItemSignal removeAndScore { get; set; }
        [Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }
        [Inject] public IItemHelper itemHelper { get; set; }
        [Inject] public IConnections connections { get; set; }
        [Inject] public HitItemSignal hitItem { get; set; }


        public override void Execute()
        {
            // Reset first so a skipped run still reports false.
            didClimb.value = false;

            if (!climber.shouldClimb) return;
            // The flag is cleared so one request climbs only once.
            climber.shouldClimb = false;
            
            // Iterates over a copy of the board indices while items move around on the board.
            var indices = new List<int>(board.allIndices);
            var itemsMoved = new List<Entity>();

            for (int i = 0, n = indices.Count; i < n; i++)
            {
                var index = indices[i];
                var items = board.GetItemsAt(index);
                var item = items[(int) LayerId.Items];
                
                // Both a climber and the item it swapped with are skipped if the scan reaches them
                // again at their new index.
                if (itemsMoved.Contains(item)) continue;
                if (!item.HasComponent(CId.Climbing)) continue;
                // The check is on the whole stack, not just the climber item.
                if (items.HasComponent(CId.PreventClimbing)) continue;

                var neighbors = GetNeighbors(index);
                // forceClimb is always true here, so a climber may destroy a stack in its way.
                var result = HandleClimbUp(neighbors, itemsMoved, index, item, true);
                if (result.didReachTheTop)
                    climber.climbersReachedTop.Add(item);
                didClimb.value |= result.didClimb;
            }
        }

        /// <summary>
        /// A neighbor index of -1 means no cell in that direction, and such a cell is dropped.
        /// </summary>
        private IList<Neighbor> GetNeighbors(int index)
        {
            var neighbors = new List<Neighbor>();

            var directions = new List<int> { BoardNeighbors.NORTH };
            _upperDiagonals.Shuffle();
            directions.AddRange(_upperDiagonals);
            
            for (int i = 0, n = directions.Count; i < n; i++)
            {
                var direction = directions[i];
                var neighborIndex = board.GetNeighborIndex(index, direction);
                if (neighborIndex == -1) continue;

                var cover = board.GetItemAt(LayerId.Covers, neighborIndex);
                var neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);

                var isPortal = false;
                // For a portal exit north, the target is the cell north of the connected portal
                // cell on the Covers layer. That cell can be -1 and is then dropped below.
                if (direction == BoardNeighbors.NORTH && cover.HasComponent(CId.PortalExit))
                {
                    neighborIndex = connections.GetConnection(LayerId.Covers, neighborIndex);
                    neighborIndex = board.GetNeighborIndex(neighborIndex, BoardNeighbors.NORTH);

                    isPortal = true;
                }
                else if (direction == BoardNeighbors.NORTH && neighborItem.HasComponent(CId.Window))
                {
                    var innerIndex = neighborIndex;
                    while (neighborItem.HasComponent(CId.Window) && innerIndex > 0)
                    {
                        neighborIndex = innerIndex;
                        innerIndex = board.GetNeighborIndex(neighborIndex, direction);
                        if (innerIndex > 0)
                            neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                    }
                }

                if (neighborIndex > -1)
                    neighbors.Add(new Neighbor {index = neighborIndex, isPortal = isPortal, direction = direction});
            }

            return neighbors;
        }

        /// <summary>
        /// Tries neighbors in order and stops at the first climb, so a climber moves at most once
        /// per call. In each branch the neighbor's content is dealt with first, and then the
        /// climber moves into the neighbor cell.
        /// </summary>
        private HandleClimpUpResult HandleClimbUp(IList<Neighbor> neighbors, List<Entity> itemsMoved, int index, Entity item, bool forceClimb)
        {
            var didClimb = false;
            var loseConditions = 0;
            
            foreach (var neighbor in neighbors)
            {
                var neighborIndex = neighbor.index;
                
                var neighborItem = board.GetItemAt(LayerId.Items, neighborIndex);
                var neighborField = board.GetItemAt(LayerId.Fields, neighborIndex);
                var neighborCover = board.GetItemAt(LayerId.Covers, neighborIndex);

                // Lose-condition cells are counted and never entered.
                if (neighborItem.HasComponent(CId.ClimberLoseCondition) || neighborField.HasComponent(CId.ClimberLoseCondition))
                {
                    loseConditions++;
                    continue;
                }
                // A target must be Climbable, or be another climber under a Blocking cover.
                if (!neighborItem.HasComponent(CId.Climbable)
                    && !(neighborItem.HasComponent(CId.Climbing) && neighborCover.HasComponent(CId.Blocking))) continue;

                // If there is no blocking item, we move the climber there
                if (!itemHelper.IsBlocked(neighborIndex))
                {
                    // The neighbor item swaps down into the climber's cell, through the portal in
                    // the reverse direction when needed.
                    if (neighbor.isPortal)
                        MoveThroughPortal(neighborItem, neighborIndex, index, -1);
                    else
                        MoveItemTo(neighborItem, index, settings.view.climberMoveAnimationDuration);

                    didClimb = true;
                }
                // If there is a blocking item, we can try to reach it, destroy it and take it's place
                else if (neighborCover.HasComponent(CId.Magnet))
                {
                    hitItem.Dispatch(neighborCover, false);
                    
                    if (neighborItem.HasComponent(CId.Blocking))
                    {
                        hitItem.Dispatch(neighborItem, true);
                        
                        var blocker = itemCache.CreateEntity();
                        itemFactory.InitEmptyItem(blocker, index, LayerId.Items);
                        board.SetItemAt(LayerId.Items, blocker, index);
                    }
                    else
                    {
                        MoveItemTo(neighborItem, index, settings.view.climberMoveAnimationDuration);
                    }

                    didClimb = true;
                }
                else if (forceClimb && !neighborCover.HasComponent(CId.DestroyStopping))
                {
                    // Only reached when the cell is blocked, has no magnet and has no
                    // DestroyStopping cover.
                    DestroyItemStack(index, item, neighborIndex);
                    
                    didClimb = true;
                }
                
                // Move item
                if (didClimb)
                {
                    if (neighbor.isPortal)
                        MoveThroughPortal(item, index, neighborIndex, 1);
                    else
                        MoveItemTo(item, neighborIndex, settings.view.climberMoveAnimationDuration);

                    // The event carries the direction originally looked in, even when portals or
                    // windows moved the target further.
                    AddClimbItemEvent(item, neighbor.direction);
                    itemsMoved.Add(item);
                    itemsMoved.Add(neighborItem);
                    break;
                }
            }

            // Reaching the top requires every neighbor to be a lose condition. An empty neighbor
            // list also counts, since 0 equals 0.
            var reachedTheTop = loseConditions == neighbors.Count;
            return new HandleClimpUpResult { didClimb = didClimb, didReachTheTop = reachedTheTop };
        }

        /// <summary>
        /// Builds a four-step path: from the start, nudged one unit along y with the sign of
        /// direction, to just short of the target, then to the target. The middle steps use half
        /// the climb duration and the last uses the full duration. The climber uses 1 and the
        /// swapped item -1.
        /// </summary>
        private void MoveThroughPortal(Entity item, int startIndex, int targetIndex, int direction)
        {
            var path = item.EnsureComponent<MovePath>(CId.MovePath);

            var startPos = board.GetScreenPos(startIndex);
            var targetPos = board.GetScreenPos(targetIndex);
            
            path.AddStep(startPos, 0f);
            path.AddStep(startPos + new UnityEngine.Vector2(0f, direction), settings.view.climberMoveAnimationDuration / 2f);
            path.AddStep(targetPos - new UnityEngine.Vector2(0f, direction), settings.view.climberMoveAnimationDuration / 2f);
            path.AddStep(targetPos, settings.view.climberMoveAnimationDuration);
            
            var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
            item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
            item.EnsureComponent(CId.UpdateScreenPosition);

            // The board slot and position are updated only for an index inside the board.
            if (targetIndex >= 0 && targetIndex < board.count)
            {
                position.index = targetIndex;
                board.SetItemAt(position.layerId, item, targetIndex);
            }
        }

        /// <summary>
        /// Destroys each Dissolvable item at the neighbor cell, then puts an empty item in the
        /// climber's cell, which the climber is about to leave.
        /// </summary>
        private void DestroyItemStack(int index, Entity item, int neighborIndex)
        {
            var stack = board.GetItemsAt(neighborIndex);
            for (int i = 0, n = stack.Count; i < n; i++)
            {
                var current = stack[i];
                if (!current.HasComponent(CId.Dissolvable)) continue;

                var damage = current.EnsureComponent<Damage>(CId.Damage);
                damage.destroy = true;
                scoreItemHits.Dispatch(current);

                if (current.HasComponent(CId.Hitpoints))
                {
                    // The current amount is registered as lost before it is zeroed, so the full
                    // count is scored.
                    var hitpoints = current.GetComponent<Hitpoints>(CId.Hitpoints).amount;

                    var registerHitpoints = current.EnsureComponent<RegisterHitpointsLost>(CId.RegisterHitpointsLost);
                    registerHitpoints.amount = hitpoints;
                    current.GetComponent<Hitpoints>(CId.Hitpoints).amount = 0;

                    AddRemoveHitpointsItemEvent(item, current, hitpoints);
                }

                // The view is kept here because the dissolve animation dispatched next handles it.
                removeAndScore.Dispatch(current, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false});
                dissolveItem.Dispatch(current);
            }

            var newItem = itemCache.CreateEntity();
            itemFactory.InitEmptyItem(newItem, index, LayerId.Items);
            board.SetItemAt(LayerId.Items, newItem, index);
        }

        /// <summary>
        /// AddBaseDelay is called with the climber, not with the stack item that gets the event.
        /// </summary>
        private static void AddRemoveHitpointsItemEvent(Entity item, Entity stackItem, int hitpointsStart)
        {
            var itemEvents = stackItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var hitpointsChangedEvent = new ItemEvents.Event {id = ItemEventId.HitpointsChanged};
            hitpointsChangedEvent.options["hitpointsStart"] = hitpointsStart;
            hitpointsChangedEvent.options["hitpoints"] = 0;
            hitpointsChangedEvent.AddBaseDelay(item);
            itemEvents.events.Add(hitpointsChangedEvent);
        }

        private void AddClimbItemEvent(Entity item, int direction)
        {
            var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            var climbEvent = new ItemEvents.Event {id = ItemEventId.Climb};
            climbEvent.options["direction"] = direction;
            itemEvents.events.Add(climbEvent);
        }

        /// <summary>
        /// An item that is already moving keeps its start and duration, and only its target
        /// changes. Otherwise the start comes from its current board index, read before that index
        /// is overwritten below.
        /// </summary>
        private void MoveItemTo(Entity item, int targetIndex, float duration)
        {
            var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
            Moving moving;

            if (item.HasComponent(CId.Moving))
            {
                moving = item.GetComponent<Moving>(CId.Moving);
            }
            else
            {
                moving = item.AddComponent<Moving>(CId.Moving);
                moving.startX = board.GetScreenX(board.GetGridX(position.index));
                moving.startY = board.GetScreenY(board.GetGridY(position.index), board.GetGridX(position.index));
                moving.duration = duration;
            }
            

            moving.targetX = board.GetScreenX(board.GetGridX(targetIndex));
            moving.targetY = board.GetScreenY(board.GetGridY(targetIndex), board.GetGridX(targetIndex));

            item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
            item.EnsureComponent(CId.UpdateScreenPosition);

            if (targetIndex >= 0 && targetIndex < board.count)
            {
                position.index = targetIndex;
                board.SetItemAt(position.layerId, item, targetIndex);
            }
        }

        /// <summary>
        /// Holds the resolved target cell, whether a portal led there, and the direction first
        /// looked in.
        /// </summary>
        struct Neighbor
        {
            public int index;
            public bool isPortal;
            public int direction;
        }

        struct HandleClimpUpResult
        {
            public bool didClimb;
            public bool didReachTheTop;
        }
    }
}
