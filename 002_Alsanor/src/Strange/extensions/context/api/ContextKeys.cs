/*
 * Binding keys for the context, its view and its dispatchers.
 */
namespace strange.extensions.context.api
{
	public enum ContextKeys : int
	{
		CONTEXT = 0,
		CONTEXT_VIEW = 1,
		CONTEXT_DISPATCHER = 2,
		CROSS_CONTEXT_DISPATCHER = 3,
	}

}
