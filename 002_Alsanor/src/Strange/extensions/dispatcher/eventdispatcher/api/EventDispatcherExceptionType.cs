/*
 * Event dispatch errors: a null key, a type mismatch, or a target invocation.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public enum EventDispatcherExceptionType : int
	{
		EVENT_KEY_NULL = 0,
		EVENT_TYPE_MISMATCH = 1,
		TARGET_INVOCATION = 2,
	}

}
