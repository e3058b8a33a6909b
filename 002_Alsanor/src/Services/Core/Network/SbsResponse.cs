using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// Status, entity tag and body of one backend answer.
	/// </summary>
	public class SbsResponse
	{
		public int StatusCode { get; set; }
		public string ETag { get; set; }
		public string Body { get; set; }

		public IDictionary<string, JSONNode> ParseBody()
		{
			return JSON.Deserialize(Body).AsDictionary();
		}
	}
}
