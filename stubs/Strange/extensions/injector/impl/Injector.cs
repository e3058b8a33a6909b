// Stand-in for StrangeIoC: sets every public [Inject] property (also those of base classes), then calls [PostConstruct] methods.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class Injector : IInjector
	{
		private static readonly ConcurrentDictionary<Type, Tuple<PropertyInfo[], MethodInfo[]>> Reflected =
			new ConcurrentDictionary<Type, Tuple<PropertyInfo[], MethodInfo[]>>();

		private readonly IInjectionBinder _binder;

		public Injector(IInjectionBinder binder)
		{
			_binder = binder;
		}

		public object Inject(object target)
		{
			return Inject(target, null);
		}

		/// <summary>
		/// A property whose type is a key of args gets that value (null too); any other must be bound.
		/// </summary>
		internal object Inject(object target, IDictionary<Type, object> args)
		{
			var info = Reflected.GetOrAdd(target.GetType(), Reflect);
			foreach (var property in info.Item1)
			{
				object value;
				if (args == null || !args.TryGetValue(property.PropertyType, out value))
				{
					if (_binder.GetBinding(property.PropertyType) == null)
					{
						throw new InvalidOperationException("StrangeIoC: " + target.GetType().FullName + "." + property.Name +
							" needs " + property.PropertyType.FullName + ", which is not bound");
					}
					value = _binder.GetInstance(property.PropertyType);
				}
				property.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			foreach (var method in info.Item2)
			{
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			return target;
		}

		/// <summary>
		/// Walks the class chain declaration by declaration, so a property hidden by `new` is set too.
		/// </summary>
		private static Tuple<PropertyInfo[], MethodInfo[]> Reflect(Type type)
		{
			var properties = new List<PropertyInfo>();
			for (var t = type; t != null; t = t.BaseType)
			{
				properties.InsertRange(0, t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute), false)));
			}
			var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.GetParameters().Length == 0 && m.IsDefined(typeof(PostConstructAttribute), true)).ToArray();
			return Tuple.Create(properties.ToArray(), methods);
		}
	}
}
