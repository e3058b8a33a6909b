/*
 * Fills three tables on the board with one entry per cell, in row-then-column order: direction to
 * neighbor index, neighbor index to direction, and a plain neighbor list. The grid is hexagonal,
 * so the offsets depend on whether the column is even or odd. Invisible cells, and neighbors that
 * are invisible, get no entries.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// This Command calculates key/value pairs which map index
	/// to neighboring indices for all items depending on board dimensions.
	/// </summary>
	public class InitNeighborMap : Command
	{
		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			int width = board.width;
			int height = board.height;
			int count = board.count;
			// Direction 0 is -width (above) and 3 is +width (below); the side offsets differ
			// because odd columns sit half a cell apart. For example, on width 8, an even-column
			// cell 10 has direction 2 at 19, while odd-column cell 11 has direction 1 at 4.
			int[] offsetsEven = new[] { - width, + 1, width + 1, + width, width - 1, - 1 };
			int[] offsetsOdd = new[] { - width, - width + 1, + 1, + width, - 1, - width - 1 };

			List<IDictionary<int,int>> directionMap = new List<IDictionary<int, int>>();
			List<IDictionary<int,int>> neighborMap = new List<IDictionary<int, int>>();
			List<IList<int>> neighborList = new List<IList<int>>();

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					var directions = new Dictionary<int, int>();
					directionMap.Add(directions);

					var neighbors = new Dictionary<int, int>();
					neighborMap.Add(neighbors);

					int origin = board.GetIndex(x, y);
					List<int> neighborsIndices = new List<int>();
					if (!board.IsInvisible(origin))
					{
						var isEvenColumn = x % 2 == 0;
						var indexOffsets = isEvenColumn ? offsetsEven : offsetsOdd;
						for (int direction = 0; direction < 6; direction++)
						{
							// Directions 4 and 5 from column 0, or 1 and 2 from the last column,
							// would wrap into another row on the far edge, so they are skipped.
							var isOutOfSideBounds = IsOutOfSideBounds(x, direction);
							if (isOutOfSideBounds)
							{
								continue;
							}

							int target = origin + indexOffsets[direction];
							// Neighbors past the top or bottom edge are caught here by the index
							// range instead.
							bool targetIsInBoard = target >= 0 && target < count;
							bool isReachable = targetIsInBoard && !board.IsInvisible(target);
							if (isReachable)
							{
								directions[direction] = target;
								neighbors[target] = direction;
								neighborsIndices.Add(target);
							}
						}
					}
					neighborList.Add(neighborsIndices);
				}
			}
			board.directionNeighborMap = directionMap;
			board.neighborDirectionMap = neighborMap;
			board.neighborsIndices = neighborList;
		}

		private bool IsOutOfSideBounds(int x, int dir)
		{
			return (dir >= 4 && x == 0) || ((dir == 1 || dir == 2) && x == board.width - 1);
		}
	}
}
