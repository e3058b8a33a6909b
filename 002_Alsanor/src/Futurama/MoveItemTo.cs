using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Animates an item from a board cell to another with a Moving component, which the
	/// UpdatePositionSystem plays, and by default moves the item on the board too.
	/// </summary>
	public class MoveItemTo : Command
	{
		[Inject]
		public MoveItemData data { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			Entity item = data.item;
			var position = item.GetComponent<BoardPosition>(CId.BoardPosition);

			// Without a given origin the move starts where the item is: at the end of a move still
			// queued or running, else at its board cell.
			var moving = new Moving();
			Moving last = LastMove(item);
			if (data.originIndex < 0 && last != null)
			{
				moving.startX = last.targetX;
				moving.startY = last.targetY;
			}
			else
			{
				int originIndex = data.originIndex >= 0 ? data.originIndex : position.index;
				moving.startX = board.GetScreenX(board.GetGridX(originIndex));
				moving.startY = board.GetScreenY(board.GetGridY(originIndex), board.GetGridX(originIndex));
			}
			moving.targetX = board.GetScreenX(board.GetGridX(data.targetIndex));
			moving.targetY = board.GetScreenY(board.GetGridY(data.targetIndex), board.GetGridX(data.targetIndex));
			// A duration left at -1 by the caller takes the normal snap-in time.
			moving.duration = data.duration >= 0 ? data.duration : settings.view.snapInDuration;
			moving.delay = data.delay;
			if (data.easing != null)
			{
				moving.equation = data.easing;
			}

			// A move on an item that is already moving plays after the moves before it.
			if (last != null)
			{
				item.EnsureComponent<MovingQueue>(CId.MovingQueue).queue.Enqueue(moving);
			}
			else
			{
				item.AddComponent(CId.Moving, moving);
			}
			item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			item.EnsureComponent(CId.UpdateScreenPosition);

			if (data.shouldBounce)
			{
				item.EnsureComponent(CId.Bounce);
			}

			if (data.updateBoardPosition && data.targetIndex >= 0 && data.targetIndex < board.count)
			{
				position.index = data.targetIndex;
				board.SetItemAt(position.layerId, item, data.targetIndex);
			}
		}

		/// <summary>
		/// The move the item makes last: the newest queued one, else the running one, else null.
		/// </summary>
		private static Moving LastMove(Entity item)
		{
			Moving last = null;
			if (item.HasComponent(CId.MovingQueue))
			{
				foreach (var queued in item.GetComponent<MovingQueue>(CId.MovingQueue).queue)
				{
					last = queued;
				}
			}
			if (last == null && item.HasComponent(CId.Moving))
			{
				last = item.GetComponent<Moving>(CId.Moving);
			}
			return last;
		}
	}
}
