/*
 * Context errors: no context view, or no mediation binder.
 */
namespace strange.extensions.context.api
{
	public enum ContextExceptionType : int
	{
		NO_CONTEXT_VIEW = 0,
		NO_MEDIATION_BINDER = 1,
	}

}
