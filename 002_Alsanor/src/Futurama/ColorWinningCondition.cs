/*
 * Holds a ColorId list and an int amount; colors stays null and amount zero until assigned.
 */
using System.Collections.Generic;


namespace Alsanor.Futurama
{
	public class ColorWinningCondition
	{
		public ColorWinningCondition()
		{
		}

		public IList<ColorId> colors { get; set; }
		public int amount { get; set; }
	}
}
