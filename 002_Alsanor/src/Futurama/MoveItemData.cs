/*
 * Bundles the settings for moving an entity from an origin index to a target index, including
 * timing, easing, bounce and whether the board position is updated.
 */
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class MoveItemData
	{
		public MoveItemData()
		{
			// Indices and duration start at -1 until set, while delay starts at 0,
			// updateBoardPosition at true, easing at QuadEaseIn, and shouldBounce at false.
			targetIndex = -1;
			originIndex = -1;
			duration = -1;
			delay = 0;
			updateBoardPosition = true;
			easing = Equations.QuadEaseIn;
		}

		public Entity item { get; set; }
		public int originIndex { get; set; }
		public int targetIndex { get; set; }
		public float duration { get; set; }
		public bool shouldBounce { get; set; }
		public EquationDelegate easing { get; set; }
		public bool updateBoardPosition { get; set; }
		public float delay { get; set; }
	}
}
