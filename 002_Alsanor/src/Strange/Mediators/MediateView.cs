using System;
using strange.extensions.command.impl;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Creates every mediator registered for the view's type, injects it through this context's
	/// binder, hands it the view, caches it and registers it.
	/// </summary>
	public class MediateView : Command
	{
		[Inject]
		public IMediatableView view { get; set; }

		[Inject]
		public IMediatorMapping mediatorMapping { get; set; }

		[Inject]
		public IMediatorCache mediatorCache { get; set; }

		public override void Execute()
		{
			if (view == null)
			{
				Log.Warning("MediateView: there is no view to mediate");
				return;
			}
			foreach (Type mediatorType in mediatorMapping.Retrieve(view.GetViewType()))
			{
				var mediator = (IMediator)Activator.CreateInstance(mediatorType);
				injectionBinder.injector.Inject(mediator);
				mediator.SetView(view);
				mediatorCache.Add(mediator);
				mediator.OnRegister();
			}
		}
	}
}
