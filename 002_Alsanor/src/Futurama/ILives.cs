/*
 * Read-only life settings: the maximum number of lives and the refill time in seconds.
 */
namespace Alsanor.Futurama
{
	public interface ILives
	{
		int maxLives { get; }
		int livesRefillTimeSeconds { get; }
	}
}
