/*
 * Tells whether a player is the user or the boss; User is the default.
 */
namespace Alsanor.Futurama
{
	public enum PlayerTypeId : int
	{
		User = 0,
		Boss = 1,
	}

}
