/*
 * Builds conveyor paths from Fields-layer cells with a Conveying component and queues view events
 * for their ends and turns. The first unvisited conveyor cell starts a path that follows each
 * cell's direction, and pathAtIndex, shared by all methods, maps every visited cell to its path so
 * no cell is walked twice. Every conveyor cell then gets SetupView.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitConveyor : Command
	{
		[Inject]
		public IBoard board { get; set; }

		Dictionary<int, ConveyorPath> pathAtIndex = new Dictionary<int, ConveyorPath>();

		public override void Execute()
		{
			// pathAtIndex is an instance field, so paths from an earlier run are dropped here.
			pathAtIndex.Clear();
			foreach(var index in board.allIndices) {
				var field = board.GetItemAt(LayerId.Fields, index);
				if(field.HasComponent(CId.Conveying)) {
					if (!pathAtIndex.ContainsKey(index)) {
						ConstructPath(index);
					}
					SetupView(index, field);
				}
			}
		}

		void ConstructPath(int index)
		{
			var path = new ConveyorPath();
			path.isLoop = true;
			ConveyorPath addedPath;
			// Walks downstream until it hits a cell already in some path, this one included, or a
			// non-conveyor cell; on that break addedPath is null.
			while(!pathAtIndex.TryGetValue(index, out addedPath)) {
				var column = TryAddToPath(index, path);
				if(column != null) {
					index = board.GetNeighborIndex(index, column.direction);
				}
				else {
					path.isLoop = false;
					break;
				}
			}
			// A loop only when the walk came back to this path's own first cell; rejoining it
			// midway leaves isLoop false.
			path.isLoop &= addedPath == path && path.indices[0] == index;
			// merging paths
			if(addedPath != null && path != addedPath && addedPath.indices[0] == index) {
				// Reaching the head of an earlier path appends its cells to this one and remaps
				// them: if B→C was built first, walking from A yields one path A, B, C. Reaching
				// an earlier path elsewhere leaves both separate.
				for(var i = 0; i < addedPath.indices.Count; i++) {
					path.isLoop = false;
					TryAddToPath(addedPath.indices[i], path);
				}
			}
		}

		/// <summary>
		/// Returns null for a non-conveyor cell; otherwise the cell's position is read from
		/// path.length before it is appended.
		/// </summary>
		Conveying TryAddToPath(int index, ConveyorPath path)
		{
			Conveying column = null;
			var entity = board.GetItemAt(LayerId.Fields, index);
			if(entity.HasComponent(CId.Conveying)) {
				column = entity.GetComponent<Conveying>(CId.Conveying);
				column.path = path;
				column.index = path.length;
				path.indices.Add(index);
				pathAtIndex[index] = path;
			}
			return column;
		}

		/// <summary>
		/// Counts conveying neighbors and records the last one found; with exactly one, or none
		/// lying in the flow direction, an exit event is added, marked clear when nothing is
		/// downstream.
		/// </summary>
		void SetupView(int index, Entity field)
		{
			var conveyor = field.GetComponent<Conveying>(CId.Conveying);
			var numberOfConveyerNeighbors = 0;
			var hasFlowInDirection = false;
			var neighborIndices = board.GetNeighborIndices(index);
			var neighborsByDirection = new Dictionary<int, NeighborViewData>();
			var conveyorCoverIndex = -1;
			for(int i = 0, count = neighborIndices.Count; i < count; i++) {
				var neighborIndex = neighborIndices[i];
				var neighbor = board.GetItemAt(LayerId.Fields, neighborIndex);
				if(neighbor.HasComponent(CId.Conveying)) {
					conveyorCoverIndex = neighborIndex;
					numberOfConveyerNeighbors++;
					var direction = board.GetDirection(index, neighborIndex);
					hasFlowInDirection |= direction == conveyor.direction;
					neighborsByDirection[direction] = new NeighborViewData() {
						index = index,
						direction = direction,
						item = neighbor,
						conveying = neighbor.GetComponent<Conveying>(CId.Conveying)
					};
				}
			}
			if (numberOfConveyerNeighbors == 1 || (!hasFlowInDirection)) {
				AddConveyorExit(field, hasFlowInDirection, conveyorCoverIndex);
			}
			// Only the downstream neighbor can match: if its direction is NEXT_CCW of the opposite
			// direction and a conveyor sits at NEXT_CW, a ccw cover toward that side is added, and
			// the mirror case adds cw; break keeps it to one event.
			if (numberOfConveyerNeighbors > 1) {
				var direction = conveyor.direction;
				var oppositeCWdirection = BoardNeighbors.OPPOSITE_OF(direction);
				foreach(var p in neighborsByDirection) {
					if(p.Key == direction && BoardNeighbors.NEXT_CCW(oppositeCWdirection) == p.Value.conveying.direction && neighborsByDirection.ContainsKey(BoardNeighbors.NEXT_CW(direction))) {
						var itemEvents = field.EnsureComponent<ItemEvents>(CId.ItemEvents);
						var evt = new ItemEvents.Event {id = ItemEventId.ConveyorCover};
						evt.options["direction"] = BoardNeighbors.NEXT_CW(direction);
						evt.options["rotationDirection"] = "ccw";
						itemEvents.events.Add(evt);
						break;
					}
					if(p.Key == direction && BoardNeighbors.NEXT_CW(oppositeCWdirection) == p.Value.conveying.direction && neighborsByDirection.ContainsKey(BoardNeighbors.NEXT_CCW(direction))) {
						var itemEvents = field.EnsureComponent<ItemEvents>(CId.ItemEvents);
						var evt = new ItemEvents.Event {id = ItemEventId.ConveyorCover};
						evt.options["direction"] = BoardNeighbors.NEXT_CCW(direction);
						evt.options["rotationDirection"] = "cw";
						itemEvents.events.Add(evt);
						break;
					}
				}

			}
		}

		class NeighborViewData
		{
			public int direction;
			public Entity item;
			public Conveying conveying;
			public int index;
		}

		/// <summary>
		/// Needs a BoardPosition on the item and creates ItemEvents if missing; the exit direction
		/// runs from the other conveyor to this cell.
		/// </summary>
		void AddConveyorExit(Entity item, bool connectsToConveyor, int otherConveyorIndex)
		{
			var itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			var boardPosition = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			var evt = new ItemEvents.Event {id = ItemEventId.ConveyorExit};
			evt.options["direction"] = board.GetDirection(otherConveyorIndex, boardPosition);
			evt.options["clear"] = !connectsToConveyor;
			itemEvents.events.Add(evt);
		}
	}
}
