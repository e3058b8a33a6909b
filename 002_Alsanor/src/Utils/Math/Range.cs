namespace Alsanor.Utils.Math
{
	/// <summary>
	/// A span of whole numbers from min to max.
	/// </summary>
	public class Range
	{
		public Range(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		public int min { get; private set; }

		public int max { get; private set; }
	}
}
