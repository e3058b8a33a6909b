/*
 * Base contract giving a service a readable and writable ServiceState; ICommandBucketService and
 * IConfigService extend it.
 */
namespace Alsanor.Futurama
{
	public interface IAsyncService
	{
		ServiceState state { get; set; }
	}
}
