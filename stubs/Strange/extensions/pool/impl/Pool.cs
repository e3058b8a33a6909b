// Stand-in for StrangeIoC: a pool of idle instances, used by the command binder for Pooled() commands.
using System.Collections.Generic;

namespace strange.extensions.pool.impl
{
	/// <summary>
	/// Holds the idle instances of one type; an instance in use is out of the pool until it is returned.
	/// </summary>
	public class Pool<T>
	{
		private readonly Stack<T> _idle = new Stack<T>();

		/// <summary>An idle instance, or default when none is left.</summary>
		public T Take()
		{
			return _idle.Count > 0 ? _idle.Pop() : default(T);
		}

		/// <summary>Makes the instance idle again; returning it twice keeps one entry.</summary>
		public void Return(T item)
		{
			if (!_idle.Contains(item))
			{
				_idle.Push(item);
			}
		}
	}
}
