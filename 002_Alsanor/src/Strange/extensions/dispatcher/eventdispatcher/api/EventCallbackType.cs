/*
 * Callback shapes: no arguments, one argument, or not found.
 */
namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public enum EventCallbackType : int
	{
		NO_ARGUMENTS = 0,
		ONE_ARGUMENT = 1,
		NOT_FOUND = 2,
	}
}
