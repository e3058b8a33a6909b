/*
 * Returns a Bark for a win by star count, a loss by closeness, or a cancel.
 */
namespace Alsanor.Futurama
{
	public interface IBarks
	{
		Bark GetWinBark(int world, int level, int starCount);

		Bark GetLoseBark(int world, int level, bool isClose);

		Bark GetCancelBark(int world, int level);
	}
}
