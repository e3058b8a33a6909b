namespace Alsanor.Utils.Math
{
	/// <summary>
	/// A pair of values free of Unity, e.g. a board cell (Vector2&lt;int&gt;) or a screen position
	/// (Vector2&lt;float&gt;). A class, so a missing value is null.
	/// </summary>
	public class Vector2<T>
	{
		public T x;
		public T y;

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}
}
