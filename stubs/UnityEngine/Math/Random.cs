// Stand-in for Unity: the shared pseudo-random source (ranges and points in the unit sphere).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		/// <summary>An int in [min, max); min when the range is empty.</summary>
		public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * (float)(_random.Next(0, 16777217) / 16777216.0);

		/// <summary>A point inside or on the sphere of radius 1.</summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}
	}
}
