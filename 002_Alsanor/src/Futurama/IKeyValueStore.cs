/*
 * Async JSON store with loading from and writing to disk, network sync with an optional eTag, and
 * a lock object exposed to callers.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface IKeyValueStore : IAsyncService
	{
		JSONNode data { get; }
		string eTag { get; }
		object dataLock { get; }

		JSONNode LoadFromDisk();
		void WriteToDisk(JSONNode data);
		void SynchronizeWithNetwork(JSONNode data, string etag = null);
	}
}
