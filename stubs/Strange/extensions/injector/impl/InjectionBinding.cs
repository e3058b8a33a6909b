// Stand-in for StrangeIoC: one injection binding (keys, target type or value, singleton, cross-context).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		private readonly List<Type> _keys = new List<Type>();
		private CrossContextInjectionBinder _binder;
		private Type _type;
		private object _value;
		private bool _hasValue;
		private bool _singleton;

		public InjectionBinding(CrossContextInjectionBinder binder)
		{
			_binder = binder;
		}

		public IInjectionBinding Bind<T>()
		{
			_keys.Add(typeof(T));
			_binder.Add(typeof(T), this);
			return this;
		}

		public IInjectionBinding To<T>()
		{
			_type = typeof(T);
			return this;
		}

		public IInjectionBinding To(object instance)
		{
			_value = instance;
			_hasValue = true;
			return this;
		}

		/// <summary>
		/// A bound value is returned exactly as given here; StrangeIoC injects a bound value once,
		/// on its first retrieval, unless ToInject(false) was set on the binding.
		/// </summary>
		public IInjectionBinding ToValue(object value)
		{
			return To(value);
		}

		public IInjectionBinding ToSingleton()
		{
			_singleton = true;
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			var shared = _binder.CrossContextBinder as CrossContextInjectionBinder;
			if (shared == null)
			{
				return this;
			}
			foreach (var key in _keys)
			{
				_binder.Remove(key);
				shared.Add(key, this);
			}
			_binder = shared;
			return this;
		}

		/// <summary>
		/// A singleton is stored before it is injected, so two singletons that inject each other resolve.
		/// </summary>
		internal object GetValue(CrossContextInjectionBinder requester)
		{
			if (_hasValue)
			{
				return _value;
			}
			var type = _type ?? _keys[0];
			if (type.IsAbstract)
			{
				throw new InvalidOperationException("StrangeIoC: " + _keys[0].FullName + " is bound to " + type.FullName + ", which cannot be created");
			}
			var instance = Activator.CreateInstance(type);
			if (_singleton)
			{
				To(instance);
			}
			requester.injector.Inject(instance);
			return instance;
		}
	}
}
