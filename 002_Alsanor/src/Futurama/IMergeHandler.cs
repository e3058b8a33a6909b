/*
 * Merges two ISbsData values, mine and the server's, into one returned result.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
	public interface IMergeHandler
	{
		ISbsData HandleMerge(ISbsData myData,  ISbsData serverData);
	}
}
