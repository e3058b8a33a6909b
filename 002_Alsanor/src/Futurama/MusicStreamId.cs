/*
 * Identifies one of three music streams: world map, game and UI.
 */
namespace Alsanor.Futurama
{
	public enum MusicStreamId : int
	{
		WorldMap = 0,
		Game = 1,
		UI = 2,
	}

}
