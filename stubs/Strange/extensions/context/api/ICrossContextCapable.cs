// Stand-in for StrangeIoC: a context whose injection binder can share bindings with other contexts.
using strange.extensions.injector.api;

namespace strange.extensions.context.api
{
	public interface ICrossContextCapable
	{
		ICrossContextInjectionBinder injectionBinder { get; }
	}
}
