// Stand-in for StrangeIoC: a context's signal-to-command binder; runs the bound commands inside the signal's Dispatch.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.pool.impl;
using strange.extensions.signal.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// Bindings are keyed on the signal instance, so a command bound here to a cross-context signal runs
	/// when any context dispatches it. The binder listens to each signal once.
	/// </summary>
	public class SignalCommandBinder : ICommandBinder
	{
		private readonly Dictionary<object, Binding> _bindings = new Dictionary<object, Binding>(ReferenceEqualityComparer.Instance);
		private readonly Dictionary<Type, Pool<Command>> _pools = new Dictionary<Type, Pool<Command>>();

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public ICommandBinding Bind<T>()
		{
			if (injectionBinder.GetBinding(typeof(T)) == null)
			{
				injectionBinder.Bind<T>().ToSingleton();
			}
			var signal = (IBaseSignal)injectionBinder.GetInstance(typeof(T));
			Binding binding;
			if (!_bindings.TryGetValue(signal, out binding))
			{
				binding = new Binding();
				_bindings[signal] = binding;
				signal.AddListener(ReactTo);
			}
			return binding;
		}

		public void ReactTo(object trigger, object data)
		{
			Binding binding;
			if (_bindings.TryGetValue(trigger, out binding))
			{
				var types = ((IBaseSignal)trigger).GetTypes();
				var values = (object[])data;
				var args = new Dictionary<Type, object>();
				for (int i = 0; i < types.Count; i++)
				{
					args[types[i]] = values[i];
				}
				Run(binding, 0, args);
			}
		}

		/// <summary>
		/// Runs the commands from index on. In a sequence a retained command stops the run, and its Release
		/// continues it with the next command.
		/// </summary>
		private void Run(Binding binding, int index, Dictionary<Type, object> args)
		{
			for (int i = index; i < binding.commands.Count; i++)
			{
				var type = binding.commands[i];
				Pool<Command> pool = null;
				if (binding.pooled && !_pools.TryGetValue(type, out pool))
				{
					pool = _pools[type] = new Pool<Command>();
				}
				var command = (pool != null ? pool.Take() : null) ?? (Command)Activator.CreateInstance(type);
				((Injector)injectionBinder.injector).Inject(command, args);

				bool waiting = false;
				int next = i + 1;
				command.retained = false;
				command.onRelease = () =>
				{
					if (pool != null)
					{
						pool.Return(command);
					}
					if (waiting)
					{
						Run(binding, next, args);
					}
				};
				command.Execute();
				if (command.retained && binding.sequence)
				{
					waiting = true;
					return;
				}
				if (!command.retained)
				{
					command.Release();
				}
			}
		}

		private class Binding : ICommandBinding
		{
			public readonly List<Type> commands = new List<Type>();
			public bool pooled;
			public bool sequence;

			public ICommandBinding To<T>()
			{
				commands.Add(typeof(T));
				return this;
			}

			public ICommandBinding Pooled()
			{
				pooled = true;
				return this;
			}

			public ICommandBinding InSequence()
			{
				sequence = true;
				return this;
			}
		}
	}
}
