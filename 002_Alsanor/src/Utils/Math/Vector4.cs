namespace Alsanor.Utils.Math
{
	/// <summary>
	/// Four values read as a colour (r, g, b, a), free of Unity. A class, so "no colour" is null.
	/// </summary>
	public class Vector4<T>
	{
		public T r;
		public T g;
		public T b;
		public T a;
	}
}
