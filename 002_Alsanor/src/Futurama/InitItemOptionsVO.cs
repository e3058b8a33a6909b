/*
 * Item init options; defaults: level data off, hitpoints -1, colour Random.
 */
namespace Alsanor.Futurama
{
	public class InitItemOptionsVO
	{
		public bool initFromLevelData;
		public int hitpoints = -1;
		public ColorId colorId = ColorId.Random;
	}
}
