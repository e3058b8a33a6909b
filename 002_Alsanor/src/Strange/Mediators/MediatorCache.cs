using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Holds the live mediators of a context. A mediator leaves the cache before its OnRemove runs,
	/// so a removal that reaches Remove again (through the view's cleanUp) does nothing.
	/// </summary>
	public class MediatorCache : IMediatorCache
	{
		private readonly List<IMediator> _mediators = new List<IMediator>();

		public IList<IMediator> mediators
		{
			get { return _mediators; }
		}

		public void Add(IMediator mediator)
		{
			_mediators.Add(mediator);
		}

		public void Remove(IMediator mediator)
		{
			if (_mediators.Remove(mediator))
			{
				mediator.OnRemove();
			}
		}

		/// <summary>
		/// Empties the cache first, then calls OnRemove on each mediator in the order they were added.
		/// </summary>
		public void RemoveAll()
		{
			var removed = _mediators.ToArray();
			_mediators.Clear();
			foreach (var mediator in removed)
			{
				mediator.OnRemove();
			}
		}
	}
}
