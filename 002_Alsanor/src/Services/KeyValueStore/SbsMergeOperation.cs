namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// One conflict of a write, handed to a merge handler.
	/// </summary>
	public class SbsMergeOperation
	{
	}
}
