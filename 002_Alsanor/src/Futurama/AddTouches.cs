/*
 * Walks the board row by row and, for every cell, dispatches a touch collider with that cell's
 * screen position and a running index.
 */
using UnityEngine;
using strange.extensions.command.impl;


namespace Alsanor.Futurama
{
	public class AddTouches : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public AddTouchColliderSignal addTouch { get; set; }

		public override void Execute()
		{
		int index = 0;
		for (int row = 0; row < board.height; row++)
		{
				for (int col = 0; col < board.width; col++)
				{
					float screenX = board.GetScreenX(col);
					float screenY = board.GetScreenY(row, col);
					addTouch.Dispatch(screenX, screenY, index);
					// The index counts cells in row-then-column order, so on a 7-wide board row 1,
					// column 2 gets 9.
					index++;
				}
			}
		}
	}
}
