/*
 * Whether a timing is given as a speed or a duration; Speed is the default.
 */
namespace GalveTor
{
	public enum Timing : int
	{
		Speed = 0,
		Duration = 1,
	}

}
