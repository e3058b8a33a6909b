// Stand-in for StrangeIoC: a context's injection binder; resolves its own bindings first, then the shared cross-context ones.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	/// <summary>
	/// Each context has one; the binder shared by all contexts is an instance of the same class with no
	/// CrossContextBinder of its own.
	/// </summary>
	public class CrossContextInjectionBinder : ICrossContextInjectionBinder
	{
		private readonly Dictionary<Type, InjectionBinding> _bindings = new Dictionary<Type, InjectionBinding>();

		public CrossContextInjectionBinder()
		{
			injector = new Injector(this);
		}

		public IInjectionBinder CrossContextBinder { get; set; }

		public IInjector injector { get; private set; }

		public IInjectionBinding Bind<T>()
		{
			return new InjectionBinding(this).Bind<T>();
		}

		public IInjectionBinding GetBinding(Type key)
		{
			InjectionBinding binding;
			if (_bindings.TryGetValue(key, out binding))
			{
				return binding;
			}
			return CrossContextBinder != null ? CrossContextBinder.GetBinding(key) : null;
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T));
		}

		/// <summary>
		/// A new or singleton instance is injected through this binder, so a shared singleton's
		/// dependencies resolve through the context that asks for it.
		/// </summary>
		public object GetInstance(Type key)
		{
			var binding = GetBinding(key) as InjectionBinding;
			if (binding == null)
			{
				throw new InvalidOperationException("StrangeIoC: nothing is bound to " + key.FullName);
			}
			return binding.GetValue(this);
		}

		internal void Add(Type key, InjectionBinding binding)
		{
			_bindings[key] = binding;
		}

		internal void Remove(Type key)
		{
			_bindings.Remove(key);
		}
	}
}
