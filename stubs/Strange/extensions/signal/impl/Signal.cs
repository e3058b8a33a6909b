// Stand-in for StrangeIoC: signals with zero to four typed arguments, dispatched synchronously to their listeners in order.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// Typed listeners run first, then the command binders; a callback already added is ignored.
	/// </summary>
	public class Signal : BaseSignal
	{
		private Action _listener;

		/// <summary>
		/// StrangeIoC also has AddOnce for listeners that run once and are then dropped; this stub
		/// has only AddListener.
		/// </summary>
		public void AddListener(Action callback)
		{
			_listener = AddUnique(_listener, callback);
		}

		public void RemoveListener(Action callback)
		{
			_listener -= callback;
		}

		public void Dispatch()
		{
			var listener = _listener;
			if (listener != null)
			{
				listener();
			}
			Dispatch(new object[0]);
		}
	}

	public class Signal<T> : BaseSignal
	{
		private Action<T> _listener;

		public void AddListener(Action<T> callback)
		{
			_listener = AddUnique(_listener, callback);
		}

		public void RemoveListener(Action<T> callback)
		{
			_listener -= callback;
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T) };
		}

		public void Dispatch(T t)
		{
			var listener = _listener;
			if (listener != null)
			{
				listener(t);
			}
			Dispatch(new object[] { t });
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		private Action<T, U> _listener;

		public void AddListener(Action<T, U> callback)
		{
			_listener = AddUnique(_listener, callback);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			_listener -= callback;
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U) };
		}

		public void Dispatch(T t, U u)
		{
			var listener = _listener;
			if (listener != null)
			{
				listener(t, u);
			}
			Dispatch(new object[] { t, u });
		}
	}

	public class Signal<T, U, V> : BaseSignal
	{
		private Action<T, U, V> _listener;

		public void AddListener(Action<T, U, V> callback)
		{
			_listener = AddUnique(_listener, callback);
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			_listener -= callback;
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V) };
		}

		public void Dispatch(T t, U u, V v)
		{
			var listener = _listener;
			if (listener != null)
			{
				listener(t, u, v);
			}
			Dispatch(new object[] { t, u, v });
		}
	}

	/// <summary>
	/// This stub has no typed AddListener or RemoveListener, unlike StrangeIoC's four-argument
	/// signal, so only untyped listeners such as the command binders hear its Dispatch.
	/// </summary>
	public class Signal<T, U, V, W> : BaseSignal
	{
		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
		}

		public void Dispatch(T t, U u, V v, W w)
		{
			Dispatch(new object[] { t, u, v, w });
		}
	}
}
