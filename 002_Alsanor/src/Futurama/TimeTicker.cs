/*
 * Stores the latest frame delta and the latest slow-update delta as passed in, plus a settable
 * start time.
 */
namespace Alsanor.Futurama
{
	public class TimeTicker : ITimeTicker
	{
		public int startTime
		{
			get;
			set;
		}

		public float delta 
		{
			get;
			private set;
		}

		public float deltaSlow
		{
			get;
			private set;
		}

		public void Update (float deltaTime)
		{
			delta = deltaTime;
		}

		public void SlowUpdate (float deltaTime)
		{
			deltaSlow = deltaTime;
		}
	}
}
