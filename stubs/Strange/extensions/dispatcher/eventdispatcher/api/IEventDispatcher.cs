// Stand-in for StrangeIoC: the event dispatcher type named by the api file IEvent.cs; the game dispatches through signals only.
using strange.extensions.dispatcher.api;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEventDispatcher : IDispatcher
	{
	}
}
