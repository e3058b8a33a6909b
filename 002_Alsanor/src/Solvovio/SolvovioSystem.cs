namespace Alsanor.Solvovio
{
	/// <summary>
	/// Base of the board systems in this namespace. It keeps the FuturamaSystem contract: subclasses
	/// name their component ids and process each matching item on Execute.
	/// </summary>
	public abstract class SolvovioSystem : FuturamaSystem
	{
	}
}
