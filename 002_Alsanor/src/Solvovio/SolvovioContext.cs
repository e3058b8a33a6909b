/*
 * Sets up a Strange IoC cross-context whose startup is split into two signal-driven phases. During
 * construction the framework hooks register this context, its view, the injection binder and a
 * singleton SignalCommandBinder, then fetch that command binder, then let the subclass bind its
 * commands to the async and sync init signals. Launch fires the async signal, and the sync signal
 * fires only when StartSync is called.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.framework.api;
using System;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
	public abstract class SolvovioContext : CrossContext, ISolvovioContext
	{
		private int _id = 0;

		public ICommandBinder commandBinder { get; private set; }

		protected abstract void BindAsyncInitCommands();

		protected abstract void BindSyncInitCommands();

		public SolvovioContext(IContextView view)
			: base(view)
		{
			// Random number kept only so that ToString can tell instances apart.
			this._id = SeededRandom.NextInt(100000);
		}

		public void StartSync()
		{
			var ev = injectionBinder.GetInstance<SyncInitContextSignal>();
			ev.Dispatch();
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<SolvovioContext>().ToValue(this);
			injectionBinder.Bind<IContextView>().ToValue(contextView);
			// Exposes the same injection binder under both IInstanceProvider and IInjectionBinder.
			injectionBinder.Bind<IInstanceProvider>().Bind<IInjectionBinder>().To(injectionBinder);
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			// Must run after addCoreComponents has registered ICommandBinder and before
			// mapBindings, because the subclass hooks bind through commandBinder.
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
		}

		public override void Launch()
		{
			var ev = injectionBinder.GetInstance<AsyncInitContextSignal>();
			ev.Dispatch();
		}

		protected override void mapBindings()
		{
			base.mapBindings();
			BindAsyncInitCommands();
			BindSyncInitCommands();
		}

		public ICommandBinding BindAsyncInitContextSignal()
		{
			return commandBinder.Bind<AsyncInitContextSignal>();
		}

		public ICommandBinding BindSyncInitContextSignal()
		{
			return commandBinder.Bind<SyncInitContextSignal>();
		}

		public override string ToString()
		{
			return String.Format("[Hex4Context: {0}]", _id);
		}

		~SolvovioContext()
		{
			Log.Info("SOLVOVIO CONTEXT DESTRUCTOR");
		}
	}

	public class AsyncInitContextSignal : strange.extensions.signal.impl.Signal
	{
	}

	public class SyncInitContextSignal : strange.extensions.signal.impl.Signal
	{
	}
}
