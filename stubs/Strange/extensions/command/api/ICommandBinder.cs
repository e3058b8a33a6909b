// Stand-in for StrangeIoC: binds signals to commands within one context.
namespace strange.extensions.command.api
{
	public interface ICommandBinder
	{
		/// <summary>
		/// The binding for the signal instance that the context's injection binder gives for T (bound as a
		/// singleton first if nothing is bound to T yet).
		/// </summary>
		ICommandBinding Bind<T>();

		/// <summary>Runs the commands bound to the signal; this is the listener the binder adds to it.</summary>
		void ReactTo(object trigger, object data);
	}
}
