/*
 * Callback that receives an SbsMergeOperation.
 */
namespace Alsanor.Services.KeyValueStore
{
	public delegate void SbsMergeOperationHandler(SbsMergeOperation mergeOperation);

}
