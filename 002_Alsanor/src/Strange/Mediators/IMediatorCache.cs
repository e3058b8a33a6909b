/*
 * Holds mediators: add one, remove one, remove all, or list them.
 */
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
	public interface IMediatorCache
	{
		IList<IMediator> mediators { get; }
		void Add(IMediator mediator);
		void Remove(IMediator mediator);
		void RemoveAll();
	}

}
