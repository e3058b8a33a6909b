/*
 * Registers pairs of view interface and mediator; Retrieve returns a list of Types for a given
 * view type.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
	public interface IMediatorMapping
	{
		void Register<TViewInterface, TMediator>() where TViewInterface : IMediatableView where TMediator : IMediator;
		
		IList<Type> Retrieve(Type viewType);
	}

}
