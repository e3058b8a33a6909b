/*
 * Async key-value service holding commands of type SbsCommandData. It reports incomplete commands,
 * looks them up by id, marks each processed with success, syncs and raises an update event.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface ICommandBucketService : IAsyncService, IKeyValueStore
	{
		event System.Action onCommandsUpdate;
		int uncompletedCommandsCount { get; }
		List<SbsCommandData> GetIncompleteCommands();
		SbsCommandData GetCommandById(string id);
		void MarkAsProcessed(string id, bool success);
		void Sync();

	}
}
