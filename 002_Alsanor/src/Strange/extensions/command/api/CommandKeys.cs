/*
 * Binding keys for commands; COMMAND_POOL is the only member.
 */
namespace strange.extensions.command.api
{
	public enum CommandKeys : int
	{
		COMMAND_POOL = 0,
	}

}
