/*
 * Command binder with a pooling switch and access to a pool for each type.
 */
using strange.extensions.pool.impl;

namespace strange.extensions.command.api
{
	public interface IPooledCommandBinder
	{
		bool usePooling { get; set; }
		Pool<T> GetPool<T>();
	}

}
