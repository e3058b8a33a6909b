/*
 * Mediator variant that exposes its view with the concrete view type.
 */
namespace Alsanor.Strange.Mediators
{
	public interface IMediator<T> : IMediator where T : IMediatableView
	{
		T view { get; }
	}

}
