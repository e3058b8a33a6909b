/*
 * Read result holding the loaded data and the ETag that came with it.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	public struct SbsReadResult
	{
		public ISbsData Data;
		public string ETag;
	}

}
