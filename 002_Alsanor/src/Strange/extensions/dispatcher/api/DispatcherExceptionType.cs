/*
 * Dispatcher errors: a null factory or an illegal callback handler.
 */
namespace strange.extensions.dispatcher.api
{
	public enum DispatcherExceptionType : int
	{
		NULL_FACTORY = 0,
		ILLEGAL_CALLBACK_HANDLER = 1,
	}

}
