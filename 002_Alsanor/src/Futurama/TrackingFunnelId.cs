/*
 * Funnel steps; numbering starts at 1, so the default value 0 names no member.
 */
namespace Alsanor.Futurama
{
	public enum TrackingFunnelId : int
	{
		game_started = 1,
		end_loading_screen = 2,
	}

}
