using System;
using System.Threading.Tasks;

namespace Alsanor.Promises
{
	public static class Promise
	{
		/// <summary>
		/// Runs action on a worker thread; the promise gets its result, or the exception it threw.
		/// </summary>
		public static Promise<T> WithAction<T>(Func<T> action)
		{
			var promise = new Promise<T>();
			Task.Run(() =>
			{
				try
				{
					promise.Resolve(action());
				}
				catch (Exception e)
				{
					promise.Reject(e);
				}
			});
			return promise;
		}
	}
}
