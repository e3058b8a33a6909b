/*
 * Event with a settable type, target dispatcher and data.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEvent
	{
		object type { get; set; }
		IEventDispatcher target { get; set; }
		object data { get; set; }
	}

}
