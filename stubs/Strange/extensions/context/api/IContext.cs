// Stand-in for StrangeIoC: a context that later contexts attach to and detach from.
namespace strange.extensions.context.api
{
	public interface IContext
	{
		IContext AddContext(IContext context);

		IContext RemoveContext(IContext context);
	}
}
