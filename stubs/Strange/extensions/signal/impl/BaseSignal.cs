// Stand-in for StrangeIoC: the signal base; untyped listeners (the command binders' ReactTo) run after the typed ones.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// Listeners are kept as multicast delegates: a dispatch calls the list as it was when the call began,
	/// so a listener added during it is not called and one removed during it still is.
	/// </summary>
	public class BaseSignal : IBaseSignal
	{
		private Action<IBaseSignal, object[]> _baseListener;

		public void Dispatch(object[] args)
		{
			var listener = _baseListener;
			if (listener != null)
			{
				listener(this, args);
			}
		}

		/// <summary>A callback already added is ignored.</summary>
		public void AddListener(Action<IBaseSignal, object[]> callback)
		{
			_baseListener = AddUnique(_baseListener, callback);
		}

		/// <summary>Removing a callback that is not there does nothing.</summary>
		public void RemoveListener(Action<IBaseSignal, object[]> callback)
		{
			_baseListener -= callback;
		}

		public virtual List<Type> GetTypes()
		{
			return new List<Type>();
		}

		protected static T AddUnique<T>(T listeners, T callback) where T : Delegate
		{
			if (listeners != null && Array.IndexOf(listeners.GetInvocationList(), callback) >= 0)
			{
				return listeners;
			}
			return (T)Delegate.Combine(listeners, callback);
		}
	}
}
