namespace Alsanor.Utils
{
	/// <summary>
	/// Easing curves matching EquationDelegate: t is the time elapsed of the duration d, b the start
	/// value and c the change, so t = 0 gives b and t = d gives b + c.
	/// </summary>
	public static class Equations
	{
		/// <summary>
		/// Overshoot of BackEaseInOutLight, smaller than the usual 1.70158.
		/// </summary>
		private const float LIGHT_OVERSHOOT = 0.8f;

		public static float Linear(float t, float d, float b, float c)
		{
			return c * t / d + b;
		}

		public static float QuadEaseIn(float t, float d, float b, float c)
		{
			t /= d;
			return c * t * t + b;
		}

		public static float CubicEaseIn(float t, float d, float b, float c)
		{
			t /= d;
			return c * t * t * t + b;
		}

		public static float CubicEaseOut(float t, float d, float b, float c)
		{
			t = t / d - 1;
			return c * (t * t * t + 1) + b;
		}

		public static float CircEaseIn(float t, float d, float b, float c)
		{
			t /= d;
			return -c * ((float)System.Math.Sqrt(1 - t * t) - 1) + b;
		}

		/// <summary>
		/// Pulls back a little before leaving and overshoots a little before settling.
		/// </summary>
		public static float BackEaseInOutLight(float t, float d, float b, float c)
		{
			float s = LIGHT_OVERSHOOT * 1.525f;
			t /= d / 2;
			if (t < 1)
			{
				return c / 2 * (t * t * ((s + 1) * t - s)) + b;
			}
			t -= 2;
			return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
		}
	}
}
