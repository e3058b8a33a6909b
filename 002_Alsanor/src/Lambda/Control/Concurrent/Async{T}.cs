using System;

namespace Alsanor.Lambda.Control.Concurrent
{
	/// <summary>
	/// A deferred computation: nothing runs when it is built, it runs each time it is run.
	/// </summary>
	public sealed class Async<T>
	{
		private readonly Func<T> _computation;

		public Async(Func<T> computation)
		{
			_computation = computation;
		}

		public T RunSynchronously()
		{
			return _computation();
		}

		/// <summary>
		/// Runs this computation, drops its result, then runs the next one.
		/// </summary>
		public Async<TNext> Then<TNext>(Async<TNext> next)
		{
			return new Async<TNext>(() =>
			{
				RunSynchronously();
				return next.RunSynchronously();
			});
		}
	}
}
