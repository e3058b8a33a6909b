/*
 * Context events; START is the only member and the default value.
 */
namespace strange.extensions.context.api
{
	public enum ContextEvent : int
	{
		START = 0,
	}

}
