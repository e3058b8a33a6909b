/*
 * Mutable pair of an origin index and a target index, both set by the constructor.
 */
namespace Alsanor.Futurama
{
	public class PairData
	{
		public PairData(int origin, int target)
		{
			originIndex = origin;
			targetIndex = target;
		}

		public int originIndex { get; set; }
		public int targetIndex { get; set; }
	}
}
