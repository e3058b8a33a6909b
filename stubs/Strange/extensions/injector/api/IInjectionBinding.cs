// Stand-in for StrangeIoC: the fluent injection binding (To, ToValue, ToSingleton, CrossContext).
namespace strange.extensions.injector.api
{
	public interface IInjectionBinding
	{
		/// <summary>Adds one more key to this binding.</summary>
		IInjectionBinding Bind<T>();

		/// <summary>Resolves to a new instance of T (one shared instance after ToSingleton).</summary>
		IInjectionBinding To<T>();

		/// <summary>Resolves to this very object, which is never injected.</summary>
		IInjectionBinding To(object instance);

		/// <summary>Resolves to this very object, which is never injected.</summary>
		IInjectionBinding ToValue(object value);

		/// <summary>One instance, made on first use.</summary>
		IInjectionBinding ToSingleton();

		/// <summary>Moves the binding, also one made earlier, into the binder that every context shares.</summary>
		IInjectionBinding CrossContext();
	}
}
