/*
 * Injection binder that also holds a settable cross-context binder.
 */
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface ICrossContextInjectionBinder : IInjectionBinder, IInstanceProvider
	{
		IInjectionBinder CrossContextBinder { get; set;	}
	}

}
