using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsanor.Lambda.Data;

namespace Alsanor.Lambda.Control.Concurrent
{
	/// <summary>
	/// Runs and combines Async computations.
	/// </summary>
	public static class Async
	{
		public static T RunSynchronously<T>(Async<T> computation)
		{
			return computation.RunSynchronously();
		}

		/// <summary>
		/// Fire and forget: the computation runs on a worker thread and its result is dropped.
		/// </summary>
		public static Unit Start<T>(Async<T> computation)
		{
			Task.Run(() => computation.RunSynchronously());
			return Unit.Default;
		}

		public static Async<TResult> Map<T, TResult>(Async<T> computation, Func<T, TResult> f)
		{
			return new Async<TResult>(() => f(computation.RunSynchronously()));
		}

		/// <summary>
		/// Runs all computations at once and waits for all; results keep the order of the input.
		/// </summary>
		public static Async<T[]> Parallel<T>(IEnumerable<Async<T>> computations)
		{
			return new Async<T[]>(() =>
			{
				var tasks = computations.Select(c => Task.Run(() => c.RunSynchronously())).ToArray();
				return Task.WhenAll(tasks).GetAwaiter().GetResult();
			});
		}
	}
}
