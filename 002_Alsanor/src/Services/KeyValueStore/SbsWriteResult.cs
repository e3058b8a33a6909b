/*
 * Write outcome: a success flag, the merged data and the resulting ETag.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	public struct SbsWriteResult
	{
		public bool Success;
		public Alsanor.Services.Core.Data.ISbsData MergedSbsData;
		public string ETag;
	}

}
