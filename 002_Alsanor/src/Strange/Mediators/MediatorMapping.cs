using System;
using System.Collections.Generic;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Maps view interfaces to mediator types. A view type gets every mediator whose interface it
	/// implements, in the order they were registered.
	/// </summary>
	public class MediatorMapping : IMediatorMapping
	{
		private readonly List<KeyValuePair<Type, Type>> _mappings = new List<KeyValuePair<Type, Type>>();

		public void Register<TViewInterface, TMediator>() where TViewInterface : IMediatableView where TMediator : IMediator
		{
			_mappings.Add(new KeyValuePair<Type, Type>(typeof(TViewInterface), typeof(TMediator)));
		}

		public IList<Type> Retrieve(Type viewType)
		{
			var mediatorTypes = new List<Type>();
			foreach (var mapping in _mappings)
			{
				if (mapping.Key.IsAssignableFrom(viewType))
				{
					mediatorTypes.Add(mapping.Value);
				}
			}
			return mediatorTypes;
		}
	}
}
