/*
 * An updateable announcement with flags for enabled, show-once and blocking, plus an id and a
 * link. Its headline, description and button texts are each string-to-string dictionaries.
 */
using System.Collections.Generic;

using Entitas;

namespace Alsanor.Futurama
{
	public interface IAnnouncement : IUpdateable
	{
		bool enabled { get; }
		bool showOnlyOnce { get; }
		bool isBlocking { get; }
		string id { get; }
		string link { get; }
		Dictionary<string, string> headline { get; }
		Dictionary<string, string> description { get; }
		Dictionary<string, string> button { get; }
	}
}
