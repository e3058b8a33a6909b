// Stand-in for StrangeIoC: the command base class (Execute, Retain, Release, and the context's binders).
using System;
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// A command that is not retained is released as soon as Execute returns; a retained one when it calls
	/// Release.
	/// </summary>
	public class Command
	{
		[Inject]
		public ICommandBinder commandBinder { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		internal bool retained;

		/// <summary>Set by the binder for each run; called once by the first Release.</summary>
		internal Action onRelease;

		public virtual void Execute()
		{
			throw new InvalidOperationException("StrangeIoC: " + GetType().FullName + " does not override Execute");
		}

		public void Retain()
		{
			retained = true;
		}

		public void Release()
		{
			retained = false;
			var callback = onRelease;
			onRelease = null;
			if (callback != null)
			{
				callback();
			}
		}
	}
}
