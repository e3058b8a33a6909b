/*
 * States of a service while it waits on the server or has new data or a new ETag.
 */
namespace Alsanor.Futurama
{
	public enum ServiceState : int
	{
		Idle = 0,
		WaitingForServer = 1,
		NewDataAvailable = 2,
		NewETagAvailable = 3,
	}

}
