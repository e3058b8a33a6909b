using System;
using System.Collections.Generic;
using Promises;

namespace Alsanor.Promises
{
	/// <summary>
	/// A value that arrives later, or the exception that prevented it. Callbacks added before or
	/// after completion each run once, on the thread that completed it (see QueueOnMainThread for
	/// the main thread).
	/// </summary>
	public class Promise<T>
	{
		private readonly object _lock = new object();
		private readonly List<Action> _callbacks = new List<Action>();
		private PromiseState _state = PromiseState.Unfulfilled;
		private T _value;
		private Exception _error;

		internal Promise()
		{
		}

		/// <summary>
		/// A promise that gets this one's value, or action's answer to its exception.
		/// </summary>
		public Promise<T> Rescue(Func<Exception, T> action)
		{
			var next = new Promise<T>();
			OnComplete(() =>
			{
				if (_state == PromiseState.Fulfilled)
				{
					next.Resolve(_value);
					return;
				}
				try
				{
					next.Resolve(action(_error));
				}
				catch (Exception e)
				{
					next.Reject(e);
				}
			});
			return next;
		}

		/// <summary>
		/// Calls onResult with the value, or onError with the exception, then onFinally, on the main
		/// thread (through MainThreadDispatcher). The returned promise completes like this one once the callback has
		/// run, or fails with what the callback threw.
		/// </summary>
		public Promise<T> QueueOnMainThread(Action<T> onResult, Action<Exception> onError = null, Action onFinally = null)
		{
			var next = new Promise<T>();
			OnComplete(() => MainThreadDispatcher.Dispatch(() =>
			{
				try
				{
					if (_state == PromiseState.Fulfilled)
					{
						onResult(_value);
						next.Resolve(_value);
					}
					else
					{
						if (onError != null)
						{
							onError(_error);
						}
						next.Reject(_error);
					}
				}
				catch (Exception e)
				{
					next.Reject(e);
				}
				if (onFinally != null)
				{
					onFinally();
				}
			}));
			return next;
		}

		/// <summary>
		/// Only the first completion counts; later ones are ignored.
		/// </summary>
		internal void Resolve(T value)
		{
			Complete(PromiseState.Fulfilled, value, null);
		}

		internal void Reject(Exception error)
		{
			Complete(PromiseState.Failed, default(T), error);
		}

		private void Complete(PromiseState state, T value, Exception error)
		{
			Action[] callbacks;
			lock (_lock)
			{
				if (_state != PromiseState.Unfulfilled)
				{
					return;
				}
				_value = value;
				_error = error;
				_state = state;
				callbacks = _callbacks.ToArray();
				_callbacks.Clear();
			}
			foreach (Action callback in callbacks)
			{
				callback();
			}
		}

		private void OnComplete(Action callback)
		{
			lock (_lock)
			{
				if (_state == PromiseState.Unfulfilled)
				{
					_callbacks.Add(callback);
					return;
				}
			}
			callback();
		}
	}
}
