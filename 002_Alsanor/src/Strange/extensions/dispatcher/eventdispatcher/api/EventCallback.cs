/*
 * Event callback that receives the IEvent payload.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public delegate void EventCallback(IEvent payload);
}
