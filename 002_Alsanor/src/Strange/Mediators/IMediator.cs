/*
 * Mediator bound to a view, with hooks for being registered and removed.
 */
using System;

namespace Alsanor.Strange.Mediators
{
	public interface IMediator
	{
		void SetView(IMediatableView view);
		void OnRegister();
		void OnRemove();
		Type viewType { get; }
	}

}
