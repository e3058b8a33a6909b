// Stand-in for StrangeIoC: the fluent signal-to-commands binding.
namespace strange.extensions.command.api
{
	public interface ICommandBinding
	{
		/// <summary>Appends a command; the commands run in the order they were added.</summary>
		ICommandBinding To<T>();

		/// <summary>Reuses idle command instances (their own fields kept) instead of creating new ones.</summary>
		ICommandBinding Pooled();

		/// <summary>Starts each command only once the one before it is released.</summary>
		ICommandBinding InSequence();
	}
}
