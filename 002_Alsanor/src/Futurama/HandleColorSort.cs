/*
 * Recolors the board before a round so that each connected region of recolorable items splits into
 * compact single-color patches, then stages moves that animate the items into place. Eligible
 * cells are gathered and split into connected groups by recursive flood fill. Each group is then
 * partitioned by a time-bounded search over flood-fill start choices, which keeps the partition
 * that needed the fewest fills. Colors from round.colorOrder are written onto the items, and one
 * MoveItemData per eligible item is stored on the pregame boost for later playback.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Alsanor.Utils;
using Debug = System.Diagnostics.Debug;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Alsanor.Futurama
{
	public class HandleColorSort : strange.extensions.command.impl.Command
	{
		/// <summary>
		/// Search time budget in milliseconds for each group.
		/// </summary>
		private const long MAX_TIME = 500;
		private const float DELAY = 3;

		[Inject] public IBoard board { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public IPregameBoost preGameBoost { get; set; }

		public override void Execute()
		{
			var avialableIndicies = FindAvailableIndicies();

			// CollectGroups consumes the list it gets, so it receives a copy; the original indices
			// are still needed below.
			var groups = CollectGroups(new List<int>(avialableIndicies));

			foreach (var group in groups)
			{
				FillGroup(group);
			}

			var items = new List<Entity>();

			foreach (var index in avialableIndicies)
			{
				items.Add(board.GetItemAt(LayerId.Items, index));
			}

			PrepareColorSort(avialableIndicies, items);
		}

		private void PrepareColorSort(List<int> avialableIndicies, List<Entity> items)
		{
			// Only the indices are shuffled, so item i is snapped to a random eligible cell and
			// later moves back to its own board position; updateBoardPosition is false because the
			// item never leaves that position.
			avialableIndicies.Shuffle();
			preGameBoost.moveItemData.Clear();
			
			for(int i = 0; i < avialableIndicies.Count; i++)
			{
				Entity item = items[i];
				int targetIndex = item.GetComponent<BoardPosition>( CId.BoardPosition ).index;
				int index = avialableIndicies[i];
				
				var screenPosition = item.GetComponent<ScreenPosition>( CId.ScreenPosition );
				var pos = board.GetScreenPos(index);
				screenPosition.x = pos.x;
				screenPosition.y = pos.y;
				item.EnsureComponent( CId.UpdateScreenPosition );
				
				var moveData = new MoveItemData
				{
					duration = 0.5f, originIndex = index, targetIndex = targetIndex, item = item, delay = DELAY,
					updateBoardPosition = false
				};
				preGameBoost.moveItemData.Add(moveData);
			}
		}

		private void FillGroup(List<int> group)
		{
			var availableIndices = new List<int>(group);
			var groupSize = group.Count;
			// A group of 10 cells with 5 spawn colors gives 2 colors. A group under 4 cells gives
			// 0: no color group is built, the first attempt scores 0, the search stops, and the
			// cells keep their colors.
			var colorCount = Math.Min(group.Count / 4, round.colorSpawnPercentages.Keys.Count);

			int scoreMin = Int32.MaxValue;
			var bestColorGroups = new List<List<int>>();

			// Entry k picks which candidate, by position in the neighbor-sorted list, the k-th
			// flood fill starts from; IncrementChoices steps through these choices like a counter.
			var maxChoices = new List<int>();

			var timer = new Stopwatch();
			timer.Start();

			bool skipPermutation;
			int permutationCount = 0;
			do
			{
				// Each attempt starts again from the full set of cells in the group.
				group = new List<int>(availableIndices);
				permutationCount++;

				skipPermutation = false;
				var colorGroups = new List<List<int>>();
				int totalFillCount = 0;
				int fillCountIncrement = 0;

				for (int j = 0; j < colorCount && !skipPermutation; j++)
				{
					// Cells left are shared among the colors left; 11 cells and 2 colors give
					// budgets of 5 and then 6, and fills add cells until each color reaches
					// exactly its budget.
					int groupSizePerColor = group.Count / (colorCount - j);
					int budget = Math.Min(groupSizePerColor, group.Count);
					colorGroups.Add(new List<int>());
					do
					{
						// Entries are added as deeper fills occur, starting at 0, the candidate
						// with the fewest neighbors.
						if (maxChoices.Count <= fillCountIncrement)
						{
							maxChoices.Add(0);
						}

						// The list is sorted again for each fill, because claimed cells change the
						// neighbor counts of the cells that remain.
						var sortedGroup = GetSortedListByNeighborCount(group);
						if (maxChoices[fillCountIncrement] < sortedGroup.Count)
						{
							var startIndex = sortedGroup[maxChoices[fillCountIncrement]];
							FloodFill(startIndex, group, colorGroups[j], budget);
							fillCountIncrement++;
							totalFillCount++;
						}
						else
						{
							// A choice past the end of the remaining candidates makes this attempt
							// invalid.
							skipPermutation = true;
						}
					}
					while (!skipPermutation && colorGroups[j].Count < budget);
				}

				// The score is the number of fill calls, and fewer fills mean larger connected
				// patches; one fill per color is the least possible, so the search stops there.
				if (totalFillCount < scoreMin && !skipPermutation)
				{
					scoreMin = totalFillCount;
					bestColorGroups = colorGroups;

					if (scoreMin <= colorCount)
					{
						break;
					}
				}
			} while (IncrementChoices(maxChoices, groupSize - 1) && timer.ElapsedMilliseconds < MAX_TIME);

			Log.Info("Last Permutation: " + maxChoices.ToStringList(" "));
			Log.Info(string.Format("Stopping after {0}/{1} ms with minScore {2} permutationCount {3}",
				timer.ElapsedMilliseconds, MAX_TIME, scoreMin, permutationCount));
			ApplySolution(bestColorGroups);
		}

		/// <summary>
		/// Increments the first entry below max and zeroes the entries before it, so [2,0] with max
		/// 2 becomes [0,1]; it returns false once every entry is at max.
		/// </summary>
		private bool IncrementChoices(List<int> choices, int max)
		{
			for (int i = 0; i < choices.Count; i++)
			{
				if (choices[i] < max)
				{
					choices[i]++;
					for (int j = 0; j < i; j++)
					{
						choices[j] = 0;
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Color group i takes round.colorOrder[i], and UpdateViewColor marks the item for a view
		/// refresh.
		/// </summary>
		private void ApplySolution(List<List<int>> bestColorGroups)
		{
			for (int i = 0; i < bestColorGroups.Count; i++)
			{
				foreach (var index in bestColorGroups[i])
				{
					var color = round.colorOrder[i];
					var item = board.GetItemAt(LayerId.Items, index);
					var itemColor = item.GetComponent<ItemColor>( CId.ItemColor );
					itemColor.id = color;
					item.EnsureComponent( CId.UpdateViewColor );
				}
			}
		}

		private List<int> GetSortedListByNeighborCount(List<int> group)
		{
			var neighborCounts = new Dictionary<int, int>();
			for (int i = 0; i < group.Count; i++)
			{
				var neighbors = board.GetNeighborIndices(group[i]);
				var count = 0;
				foreach (var neighbor in neighbors)
				{
					if (group.Contains(neighbor))
						count++;
				}

				neighborCounts.Add(group[i], count);
			}

			var newList = new List<int>(group);
			// Cells with the fewest neighbors inside the group come first, so fills tend to start
			// at the group's edges.
			newList.Sort((x, y) => neighborCounts[x].CompareTo(neighborCounts[y]));

			return newList;
		}

		/// <summary>
		/// Breadth-first fill capped at budget. Claimed cells are removed from availableIndices, so
		/// later colors cannot take them. Neighbors are queued without checks, and duplicates or
		/// taken cells are skipped by the Contains test when dequeued.
		/// </summary>
		private void FloodFill(int startIndex, List<int> availableIndices, List<int> includedIndices, int budget)
		{
			availableIndices.Remove(startIndex);
			includedIndices.Add(startIndex);

			var queue = new Queue<int>(board.GetNeighborIndices(startIndex));

			while (queue.Count > 0 && includedIndices.Count < budget)
			{
				var index = queue.Dequeue();
				if (availableIndices.Contains(index))
				{
					availableIndices.Remove(index);
					includedIndices.Add(index);

					// Stopping as soon as the budget is met avoids queueing neighbors that would
					// never be used.
					if (includedIndices.Count >= budget)
					{
						break;
					}

					foreach (var nextIndex in board.GetNeighborIndices(index))
					{
						queue.Enqueue(nextIndex);
					}
				}
			}
		}

		private List<int> FindAvailableIndicies()
		{
			var availableIndices = new List<int>();
			foreach (var index in board.allIndices)
			{
				var itemEntities = board.GetItemsAt(index);
				var entity = board.GetItemAt(LayerId.Items, index);
				// A cell is eligible when its item-layer entity has a color, a board position and
				// a screen position, and the cell's entities are checked against SwapBlocking,
				// Magnet and PreventColorChanging.
				if (entity.HasComponent(CId.ItemColor) && entity.HasComponent(CId.BoardPosition) &&
				    entity.HasComponent(CId.ScreenPosition) && !itemEntities.HasComponent(CId.SwapBlocking) &&
				    !itemEntities.HasComponent(CId.Magnet) && !itemEntities.HasComponent(CId.PreventColorChanging))
				{
					availableIndices.Add(index);
				}
			}

			return availableIndices;
		}

		/// <summary>
		/// Each pass removes one connected region from availableIndices, so every index ends up in
		/// exactly one group and the loop ends when the list is empty.
		/// </summary>
		private List<List<int>> CollectGroups(List<int> availableIndices)
		{
			var groups = new List<List<int>>();
			while (availableIndices.Count > 0)
			{
				var group = new List<int>();
				FloodFill(availableIndices.Pop(), availableIndices, group);
				groups.Add(group);
			}

			return groups;
		}

		/// <summary>
		/// Unbounded recursive fill, so the recursion depth can grow to the size of the region.
		/// </summary>
		private void FloodFill(int startIndex, List<int> availableIndices, List<int> includedIndices)
		{
			availableIndices.Remove(startIndex);
			includedIndices.Add(startIndex);

			foreach (var index in board.GetNeighborIndices(startIndex))
			{
				if (availableIndices.Contains(index))
				{
					FloodFill(index, availableIndices, includedIndices);
				}
			}
		}
	}
}
