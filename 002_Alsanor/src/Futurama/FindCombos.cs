/*
 * Finds groups of connected cells that share one color. The FindCombos command only forwards its
 * injected arguments to FindCombosHelper. The helper flood-fills from each listed index using a
 * stack. It only crosses into neighbors that have an ItemColor, carry no MatchBlocking at their
 * cell, and share the start cell's color. A shared skipChecking array makes each cell join at most
 * one group per call. Groups of at least round.comboMinLength become Combo objects, and quitEarly
 * stops at the first one.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Utils;
using Alsanor.Futurama;
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
    public class FindCombos : Command
    {
        [Inject]
        public IList<Combo> combos { get; set; }

        [Inject]
        public IList<int> indices { get; set; }

        [Inject]
        public bool quitEarly { get; set; }

        [Inject]
        public IFindCombosHelper findCombos { get; set; }

        public override void Execute()
        {
            findCombos.Execute(combos, indices, quitEarly);
        }
    }

    public class FindCombosHelper : IFindCombosHelper
    {
        /// <summary>
        /// These buffers are reused for every start cell and every call, and are cleared before
        /// each flood.
        /// </summary>
        private IList<int> _potentialCombo = new List<int>();
        private Stack<int> _matchingNeighbors = new Stack<int>();

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        public void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly)
        {
            // Indexed by cell index, so every entry of indices and every neighbor index must lie
            // between 0 and allIndices.Count - 1.
            var skipChecking = new bool[board.allIndices.Count];

            //check for possible combos at indices
            for (int i = 0; i < indices.Count; i++)
            {
                var index = indices[i];
                if (skipChecking[index])
                {
                    continue;
                }

                Entity item = board.GetItemAt(LayerId.Items, index);
                if (!IsMatchable(index, item))
                {
                    skipChecking[index] = true;
                    continue;
                }

                //init structures to check combo neighbors
                _potentialCombo.Clear();
                _matchingNeighbors.Clear();
                //match neighbors from combo indices
                ItemColor colorComponent = item.GetComponent<ItemColor>(CId.ItemColor);
                ColorId color = colorComponent.id;
                // None and Random never start a group. Because neighbors must equal the start
                // color, Random items never join one either.
                if (color == ColorId.None || color == ColorId.Random)
                    continue;

                _matchingNeighbors.Push(index);

                while (_matchingNeighbors.Count > 0)
                {

                    int currentIndex = _matchingNeighbors.Pop();

                    // A cell can be pushed twice before it is popped, so this check on pop stops
                    // it from being counted twice.
                    if (skipChecking[currentIndex])
                    {
                        continue;
                    }

                    skipChecking[currentIndex] = true;
                    _potentialCombo.Add(currentIndex);

                    //add matching neighbors
                    IList<int> neighbors = board.GetNeighborIndices(currentIndex);
                    for (int j = 0; j < neighbors.Count; j++)
                    {
                        int nextIndex = neighbors[j];
                        if (skipChecking[nextIndex])
                        {
                            continue;
                        }
                        Entity nextItem = board.GetItemAt(LayerId.Items, nextIndex);
                        // Unmatchable neighbors are marked as done for the whole call. Neighbors
                        // of a different color stay unmarked, so they can still start their own
                        // group later.
                        if (!IsMatchable(nextIndex, nextItem))
                        {
                            skipChecking[nextIndex] = true;
                            continue;
                        }

                        //push matched neighbors to find combos
                        var nextColorComp = nextItem.GetComponent<ItemColor>(CId.ItemColor);
                        if (nextColorComp.id == color)
                        {
                            _matchingNeighbors.Push(nextIndex);
                        }
                    }
                }

                // For example, with comboMinLength 3, a pair is discarded, but its cells stay
                // marked and are never checked again in this call.
                if (_potentialCombo.Count >= round.comboMinLength)
                {
                    Combo combo = new Combo(_potentialCombo);
                    combos.Add(combo);
                    if (quitEarly)
                    {
                        return;
                    }
                }
            }
        }

        private bool IsMatchable(int index, Entity item)
        {
            // HasComponentAt checks the cell index, not only this item, so MatchBlocking anywhere
            // at the index blocks matching.
            return item.HasComponent(CId.ItemColor) && !board.HasComponentAt(index, CId.MatchBlocking);
        }
    }
}
