/*
 * Searches the board for a connected group of matchLength items sharing one color and recolors
 * them so that one member sits displaced, giving the player a match to make. Execute tries
 * shuffled start indices. PickNeighbour grows a connected set by backtracking through same-colored
 * or Random neighbors. Once the set is long enough, SwapAway moves one member to a candidate
 * neighbor cell that touches no other member. CheckCombosForAssignment then paints the set and
 * keeps it only if the board still has no combo. The outcome, or an empty list, is written to
 * solutionReturnValue.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;
using Alsanor.Utils;
using Alsanor.Futurama;
using System;

namespace Alsanor.Futurama
{
    public class CreateMatch : Command
    {
        [Inject]
        public ReturnValue<List<int>> solutionReturnValue { get; set; }

        [Inject]
        public List<int> indices { get; set; }

        [Inject]
        public List<ColorId> colors { get; set; }

        [Inject]
        public int matchLength { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IFindCombosHelper findCombos { get; set; }

        public override void Execute()
        {
            List<int> assignment = new List<int>();

            // Works on a shuffled copy, so the injected indices list keeps its order and contents.
            var possibleIndices = new List<int>(indices);
            possibleIndices.Shuffle();
            // With exactly one allowed color the match uses it. Otherwise Random means any color
            // from colors, narrowed by the first colored neighbor picked.
            var color = colors.Count != 1 ? ColorId.Random : colors[0];

            // Each pass tries a new start index from the shuffled candidates and stops at the
            // first non-empty result. If indices is empty, the result stays empty.
            while (assignment.Count == 0 && possibleIndices.Count > 0)
            {
                int firstIndex = possibleIndices.Pop();
                var assignmentTest = new List<int>();
                assignmentTest.Add(firstIndex);
                assignment = PickNeighbour(assignmentTest, possibleIndices, color, matchLength);
            }
            solutionReturnValue.value = assignment;
        }

        /// <summary>
        /// Depth-first backtracking. The search tries neighbors of the newest member first, then
        /// older ones. An empty return means no completion exists from this partial set.
        /// </summary>
        private List<int> PickNeighbour(List<int> assignment, List<int> possibleIndices, ColorId color, int matchLength)
        {
            if (assignment.Count >= matchLength)
            {
                return SwapAway(assignment, possibleIndices, color);
            }

            // color is a local parameter. Once a neighbor narrows it, the narrowed color also
            // applies to later neighbors tried in this same call.
            for (int i = assignment.Count - 1; i >= 0; i--)
            {
                int currentIndex = assignment[i];
                IList<int> neighborIndices = new List<int>(board.GetNeighborIndices(currentIndex)).Shuffle();

                foreach (int neighborIndex in neighborIndices)
                {
                    Entity item = board.GetItemAt(LayerId.Items, neighborIndex);
                    if (!assignment.Contains(neighborIndex) && item.HasComponent(CId.ItemColor))
                    {
                        var col = item.GetComponent<ItemColor>(CId.ItemColor).id;
                        // For example, with color Random and colors {Red, Blue}, a Blue neighbor
                        // is accepted and color becomes Blue. After that only Blue or Random
                        // neighbors qualify. A Random-colored neighbor is always accepted and
                        // leaves color unchanged.
                        if ((color == ColorId.Random && colors.Contains(col)) || (col == ColorId.Random || col == color))
                        {
                            List<int> assignmentTest = new List<int>(assignment);
                            assignmentTest.Add(neighborIndex);
                            if (col != ColorId.Random)
                            {
                                color = col;
                            }
                            var result = PickNeighbour(assignmentTest, possibleIndices, color, matchLength);
                            if (result.Count > 0) return result;
                        }
                    }
                }
            }
            return new List<int>();
        }

        /// <summary>
        /// The new cell must still be in possibleIndices, lie outside the set, and border no member
        /// except the one it replaces. This leaves the moved cell detached from the rest of the
        /// group.
        /// </summary>
        private List<int> SwapAway(List<int> assignment, List<int> possibleIndices, ColorId color)
        {
            foreach (int index in assignment)
            {
                //get neigbors of this tile from the assignment that are not part of the assignment yet
                IList<int> neighborIndices = new List<int>(board.GetNeighborIndices(index)).Shuffle();
                foreach (int neighborIndex in neighborIndices)
                {
                    if (possibleIndices.Contains(neighborIndex) && !assignment.Contains(neighborIndex) && !IsNeighbourToAssignment(neighborIndex, assignment, index))
                    {
                        List<int> assignmentTest = new List<int>(assignment);
                        assignmentTest.Remove(index);
                        assignmentTest.Add(neighborIndex);

                        assignmentTest = CheckCombosForAssignment(assignmentTest, color);
                        if (assignmentTest.Count > 0)
                        {
                            return assignmentTest;
                        }

                    }
                }
            }
            return new List<int>();
        }

        /// <summary>
        /// A still-Random color is resolved by one pick from colors. The board-wide search with
        /// quitEarly true rejects the set if any combo exists, including combos unrelated to the
        /// painted cells.
        /// </summary>
        private List<int> CheckCombosForAssignment(List<int> assignment, ColorId color)
        {
            if (color == ColorId.Random)
                color = colors.Random();
            Dictionary<int, ColorId> originalColors = ApplyColorToAssignment(assignment, color);
            var combosList = new List<Combo>();
            findCombos.Execute(combosList, board.allIndices, true);
            if (combosList.Count > 0)
            {
                // A rejected set gets its original colors restored. The UpdateViewColor flag added
                // while painting is left in place.
                foreach (var item in assignment)
                {
                    var comp = board.GetItemAt(LayerId.Items, item).GetComponent<ItemColor>(CId.ItemColor);
                    comp.id = !originalColors.ContainsKey(item) ? ColorId.None : originalColors[item];
                }
                return new List<int>();
            }

            Log.InfoFormat("MATCH CREATED WITH COLOR {0} AT {1}", color, assignment.ToStringList(", "));
            return assignment;
        }

        /// <summary>
        /// Records each cell's previous color before overwriting it, so CheckCombosForAssignment
        /// can undo the paint. Each painted item also gets UpdateViewColor.
        /// </summary>
        private Dictionary<int, ColorId> ApplyColorToAssignment(List<int> assignment, ColorId color)
        {
            Dictionary<int, ColorId> originalColors = new Dictionary<int, ColorId>();
            if (assignment.Count > 0)
            {
                foreach (var item in assignment)
                {
                    var itemEntity = board.GetItemAt(LayerId.Items, item);
                    originalColors[item] = itemEntity.GetComponent<ItemColor>(CId.ItemColor).id;
                    itemEntity.GetComponent<ItemColor>(CId.ItemColor).id = color;
                    itemEntity.EnsureComponent(CId.UpdateViewColor);
                }
            }
            return originalColors;
        }

        private bool IsNeighbourToAssignment(int index, List<int> assignment, int selectedIndex)
        {
            foreach (var item in assignment)
            {
                // The member being replaced is skipped, because the new cell is its neighbor by
                // construction.
                if (item == selectedIndex)
                {
                    continue;
                }

                if (board.AreNeighbors(index, item))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
