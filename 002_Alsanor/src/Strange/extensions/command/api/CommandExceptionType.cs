/*
 * Command error kinds: execute override, null binding and bad constructor.
 */
namespace strange.extensions.command.api
{
	public enum CommandExceptionType : int
	{
		EXECUTE_OVERRIDE = 0,
		NULL_BINDING = 1,
		BAD_CONSTRUCTOR = 2,
	}

}
