/*
 * Async config service holding JSON configs by name. It can fetch, and it reports pending or
 * enforced updates and A/B test groups.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IConfigService : IAsyncService
	{
		bool updatePending { get; set; }
		bool enforceUpdate { get; }
		string abTestGroups { get; }
		IDictionary<string, JSONNode> configs { get; }

		JSONNode GetConfig(string name);
		void FetchConfigs();
	}
}
