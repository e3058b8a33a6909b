/*
 * Three read-write game state flags plus a Reset method.
 */
namespace Alsanor.Futurama
{
	public interface IGame
	{
		bool loaded { get; set; }
		bool starting { get; set; }
		bool wonBannerFinished { get; set; }
		void Reset ();
	}
}
