// Stand-in for StrangeIoC: the injection binder a context owns (bind keys, look them up, get instances).
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder : IInstanceProvider
	{
		/// <summary>Starts a binding keyed on T; it is registered at once and resolves to T until To is called.</summary>
		IInjectionBinding Bind<T>();

		/// <summary>The binding for the key, looked up here first and then in the shared binder, or null.</summary>
		IInjectionBinding GetBinding(Type key);

		/// <summary>Injects existing objects through this binder.</summary>
		IInjector injector { get; }
	}
}
