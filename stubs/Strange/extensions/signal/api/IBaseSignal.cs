// Stand-in for StrangeIoC: the untyped face of a signal, through which command binders listen.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
	public interface IBaseSignal
	{
		void AddListener(Action<IBaseSignal, object[]> callback);

		/// <summary>The declared argument types, in order.</summary>
		List<Type> GetTypes();
	}
}
