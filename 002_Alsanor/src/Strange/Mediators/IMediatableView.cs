/*
 * View contract that raises mediate and cleanUp events, carries a settable viewId, and offers
 * Init, Mediate and Remove.
 */
using System;

namespace Alsanor.Strange.Mediators
{
	public interface IMediatableView
	{
		void Init();
		void Mediate(IMediatableView view);
		void Remove();
		Type GetViewType();
		event Action<IMediatableView> mediate;
		event Action cleanUp;
		System.String viewId { get; set; }
	}

}
