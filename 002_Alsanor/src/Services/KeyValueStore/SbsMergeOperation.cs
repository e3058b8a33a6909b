using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// One conflict of a write: the local data, the server's data and what the merge handler made
	/// of them.
	/// </summary>
	public class SbsMergeOperation
	{
		public ISbsData MyData;
		public ISbsData ServerData;
		public ISbsData MergedData;
	}
}
