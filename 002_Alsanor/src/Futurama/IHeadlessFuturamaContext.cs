/*
 * Extends IFuturamaContext by exposing its Strange command binder.
 */
using strange.extensions.command.api;

namespace Alsanor.Futurama
{
	public interface IHeadlessFuturamaContext : IFuturamaContext
	{
		ICommandBinder commandBinder { get; }
	}
}
