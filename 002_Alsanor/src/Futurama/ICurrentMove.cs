/*
 * Current move as origin and target ints and a drag-started flag.
 */
namespace Alsanor.Futurama
{
	public interface ICurrentMove 
	{
		int origin { get; set; }
		int target { get; set; }
		bool dragStarted { get; set; }
	}
}
