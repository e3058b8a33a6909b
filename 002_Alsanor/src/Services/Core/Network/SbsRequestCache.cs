using System.Collections.Generic;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// Last answer with an entity tag per GET path, so an unchanged resource is not sent again.
	/// </summary>
	public class SbsRequestCache
	{
		private readonly Dictionary<string, SbsResponse> _responses = new Dictionary<string, SbsResponse>();

		public SbsResponse Get(string path)
		{
			lock (_responses)
			{
				SbsResponse response;
				return _responses.TryGetValue(path, out response) ? response : null;
			}
		}

		public void Put(string path, SbsResponse response)
		{
			lock (_responses)
			{
				_responses[path] = response;
			}
		}

		public void Clear()
		{
			lock (_responses)
			{
				_responses.Clear();
			}
		}
	}
}
