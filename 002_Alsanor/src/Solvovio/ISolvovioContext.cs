namespace Alsanor.Solvovio
{
	/// <summary>
	/// Marks the contexts built on SolvovioContext.
	/// </summary>
	public interface ISolvovioContext
	{
	}
}
