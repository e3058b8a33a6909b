/*
 * Chooses and performs the boss's swap. It enters the ExecuteBossMove phase, retains the command
 * and lists the possible moves over all board indices. Each move is scored by EvaluateMove, and
 * the highest score is kept. After settings.bossMoveDelay a callback shows a swipe, swaps the two
 * items and releases the command. A score adds three parts: 0.001 per distinct affected cell
 * (combo, shooting and explosion targets), the summed AttackValue on those cells, and a
 * color-combo bonus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Alsanor.Futurama
{
    public class ExecuteBossMove : HandleInput
    {
        /// <summary>
        /// Swapping one of these types fires a shot, so FindShootingHitIndicies queries shooting
        /// targets only for them.
        /// </summary>
        readonly List<ItemTypeId> SHOOTING_TYPES = new List<ItemTypeId> { ItemTypeId.Bullet, ItemTypeId.BulletStar, ItemTypeId.BulletBomb, ItemTypeId.Cannon, ItemTypeId.CannonGem };

        public ExecuteBossMove() { }

        [Inject] public IGamePhases gamePhases { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public IFindPossibleMovesHelper findPossibleMoves { get; set; }
        [Inject] public FindShootingTargetsSignal findShootingTargets { get; set; }
        [Inject] public FindExplosionTargetsSignal findExplodingTargets { get; set; }
        [Inject] public IRound round { get; set; }
        [Inject] public IBossBattle bossBattle { get; set; }
        [Inject] public ILevel level { get; set; }


        public override void Execute()
        {
            Log.Debug("BOSS : EXECUTING MOVE");
            gamePhases.Enter(PhaseType.ExecuteBossMove);

            // Keeps the command alive until Release runs in the delayed callback, so the phase is
            // not finished before the swap happens.
            Retain();

            IList<PossibleMove> possibleMoves = new List<PossibleMove>();
            findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);


            Move choosenMove = new Move();
            // Starting at float.MinValue lets the first move win, and only a strictly greater
            // value replaces it, so ties keep the earlier move.
            float maxValue = float.MinValue;
            foreach (var move in possibleMoves)
            {
                float value = EvaluateMove(move);
                if (value > maxValue)
                {
                    maxValue = value;
                    choosenMove = move.move;
                }
            }

            delayedExecution.Dispatch(settings.bossMoveDelay, () =>
            {
                Log.Debug(string.Format("BOSS : SWAPPING {0}/{1}", choosenMove.origin, choosenMove.target));
                AddSwipeEffect(choosenMove.origin, choosenMove.target, settings.view.bossSwapAnimationDelay);
                SwapItems(choosenMove.origin, choosenMove.target, settings.view.bossSwapAnimationDelay);
                Release(); // Wait till performing the move is done before clearing the phase.
            });
        }

        /// <summary>
        /// Adds a Swipe event toward the target's screen position to the origin item's ItemEvents,
        /// creating that component if it is missing. The event carries the snap-in duration, one
        /// repeat, the boss character and the play delay.
        /// </summary>
        private void AddSwipeEffect(int origin, int target, float delay)
        {
            Entitas.Entity firstItem = board.GetItemAt(LayerId.Items, origin);

            ItemEvents itemEvents = firstItem.EnsureComponent<ItemEvents>(CId.ItemEvents);

            ItemEvents.Event evt;

            evt = new ItemEvents.Event();
            evt.id = ItemEventId.Swipe;
            evt.options["targetPosition"] = board.GetScreenPos(target);
            evt.options["duration"] = settings.view.snapInDuration;
            evt.options["repeats"] = 1;
            evt.options["character"] = level.bossBattle.bossCharacter;
            evt.options["playDelay"] = delay;


            itemEvents.events.Add(evt);
        }

        private float EvaluateMove(PossibleMove move)
        {
            float value = 0;
            List<int> affectedIndicies = new List<int>();

            FindComboIndicies(move, affectedIndicies);
            // Copied before shooting and explosion hits are added, so ColorComboAttack sees only
            // combo cells.
            List<int> comboIndicies = new List<int>(affectedIndicies);

            FindShootingHitIndicies(move, affectedIndicies);
            FindExplotingHitIndicies(move, affectedIndicies);

            RemoveDublicated(affectedIndicies);

            var totalHits = affectedIndicies.Count;
            // Example: a combo of 3 cells plus 2 shot cells, one of them overlapping, gives 4
            // distinct cells and adds 0.004. A single AttackValue of 2 on those cells adds 2. Cell
            // count therefore only separates moves whose other parts are equal.
            value += 0.001f * totalHits;

            var attackValue = CalculateAttackHits(affectedIndicies);            
            value += 1 * attackValue;

            var colorComboValue = ColorComboAttack(move, comboIndicies);
            value += 1 * colorComboValue;

            Log.Debug(string.Format("MOVE {0}<->{1} VALUE {2}", move.move.origin, move.move.target, value));

            Log.Debug(string.Format("total hits {0} w {1}\n attackHits {2} w {3}\n comboProgress {4} w {5}",
                totalHits, 0.001f, attackValue, 1, colorComboValue, 1));

            return value;
        }

        private void FindComboIndicies(PossibleMove move, List<int> affectedIndicies)
        {
            foreach (var combo in move.resultingCombos)
            {
                affectedIndicies.AddRange(combo.items);
            }            
        }

        /// <summary>
        /// Each swapped item shoots the way it moves: the origin item toward the target, and the
        /// target item toward the origin.
        /// </summary>
        private void FindShootingHitIndicies(PossibleMove move, List<int> affectedIndicies)
        {
            Entitas.Entity[] items = new Entitas.Entity[] { board.GetItemAt(LayerId.Items, move.move.origin) ,
                                                             board.GetItemAt(LayerId.Items, move.move.target) };
            int[] directions = new int[] { board.GetDirection(move.move.origin, move.move.target), 
                                            board.GetDirection(move.move.target, move.move.origin) };

            for (int i = 0; i < items.Length; i++)
            {
                Entitas.Entity item = items[i];
                int direction = directions[i];

                // The index comes from the item's own BoardPosition, which is its place before the
                // swap.
                int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
                ItemTypeId type = item.GetComponent<ItemType>(CId.ItemType).id;

                if (SHOOTING_TYPES.Contains(type))
                {
                    List<int> indicesToCheck = new List<int>();

                    var args = new FindShootingTargets.Arguments
                    {
                        sourceType = type,
                        startIndex = index,
                        direction = direction
                    };
                    findShootingTargets.Dispatch(indicesToCheck, args);

                    affectedIndicies.AddRange(indicesToCheck);
                }
            }
        }

        /// <summary>
        /// For each swapped item with an Exploding component, collects the explosion targets around
        /// its position within its radius.
        /// </summary>
        private void FindExplotingHitIndicies(PossibleMove move, List<int> affectedIndicies)
        {
            Entitas.Entity[] items = new Entitas.Entity[] { board.GetItemAt(LayerId.Items, move.move.origin) ,
                                                             board.GetItemAt(LayerId.Items, move.move.target) };

            for (int i = 0; i < items.Length; i++)
            {
                Entitas.Entity item = items[i];
                if (item.HasComponent(CId.Exploding))
                {
                    Exploding exploding = item.GetComponent<Exploding>(CId.Exploding);
                    int origin = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

                    List<int> indicesToCheck = new List<int>();
                    var args = new FindExplosionTargets.Arguments
                    {
                        origin = origin,
                        radius = exploding.radius
                    };
                    findExplodingTargets.Dispatch(indicesToCheck, args);

                    affectedIndicies.AddRange(indicesToCheck);
                }
            }
        }

        /// <summary>
        /// Walks backward so RemoveAt never shifts elements not yet visited, and keeps the last
        /// occurrence of each index. Example: [5,3,5] keeps 5 and 3, then drops the 5 at position
        /// 0, giving [3,5].
        /// </summary>
        private void RemoveDublicated(List<int> affectedIndicies)
        {
            List<int> done = new List<int>();
            for (int i = affectedIndicies.Count - 1; i >= 0; i--)
            {
                if (done.Contains(affectedIndicies[i]))
                    affectedIndicies.RemoveAt(i);
                else
                    done.Add(affectedIndicies[i]);
            }
        }

        /// <summary>
        /// Sums AttackValue over every item at each cell across all layers, not just the item
        /// layer.
        /// </summary>
        private int CalculateAttackHits(List<int> affectedIndicies)
        {
            int attackHits = 0;
            foreach (var idx in affectedIndicies)
            {
                var items = board.GetItemsAt(idx);
                foreach (var item in items)
                {
                    if (item.HasComponent(CId.AttackValue))
                        attackHits += item.GetComponent<AttackValue>(CId.AttackValue).amount;
                }
            }
            return attackHits;
        }

        /// <summary>
        /// Returns on the first combo cell, other than the two swapped cells, whose color is in the
        /// boss player's colorCombo. The value is settings.colorComboAttackValue divided by
        /// bossBattle.colorCombo.Count, e.g. 3 / 4 = 0.75, and the float cast keeps it fractional.
        /// If no cell matches, the result is 0.
        /// </summary>
        private float ColorComboAttack(PossibleMove move, List<int> comboIndicies)
        {
            foreach (int idx in comboIndicies)
            {
                if (move.move.target == idx || move.move.origin == idx)
                    continue;

                Entitas.Entity item = board.GetItemAt(LayerId.Items, idx);
                if (item.HasComponent(CId.ItemColor))
                {
                    var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
                    if (bossBattle.players[PlayerTypeId.Boss].colorCombo.Contains(color)) // Has this color in combo, the move would damage the player
                        return (float)(settings.colorComboAttackValue) / bossBattle.colorCombo.Count;
                }
            }
            return 0;
        }
    }
}
