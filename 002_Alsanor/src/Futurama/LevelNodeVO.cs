/*
 * A plain data holder for one level node's display state; SetLevelData hands one to each
 * WorldMapNode.UpdateNode by index.
 */
namespace Alsanor.Futurama
{
	public class LevelNodeVO
	{
		public bool isUnlocked;
		public string label;
		public int starsAmount;
		public bool showUnlock;
		public bool animateStarsEarned;
		public bool showTimeLocked;
		public bool showCollectibles;

		public LevelNodeVO()
		{
		}
	}
}
