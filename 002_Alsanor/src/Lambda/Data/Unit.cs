namespace Alsanor.Lambda.Data
{
	/// <summary>
	/// The one value of a computation that returns nothing, so that such a computation can still be
	/// passed where a function with a result is expected.
	/// </summary>
	public struct Unit
	{
		public static readonly Unit Default = new Unit();
	}
}
