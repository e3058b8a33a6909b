/*
 * Two view styles, Standard and System; Standard is the default value.
 */
namespace Alsanor.Futurama
{
	public enum TwitchViewStyle : int
	{
		Standard = 0,
		System = 1,
	}

}
