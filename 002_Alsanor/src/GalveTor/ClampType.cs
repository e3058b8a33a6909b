/*
 * Clamp modes Once, Loop and PingPong; Once, at 0, is the default value.
 */
namespace GalveTor
{
	public enum ClampType : int
	{
		Once = 0,
		Loop = 1,
		PingPong = 2,
	}

}
