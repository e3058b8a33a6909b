/*
 * Merges local data with server data into one resulting ISbsData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
	public delegate ISbsData SbsMergeHandler(ISbsData myData, ISbsData serverData);

}
