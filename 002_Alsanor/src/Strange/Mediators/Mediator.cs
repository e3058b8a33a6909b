using System;

namespace Alsanor.Strange.Mediators
{
	/// <summary>
	/// Base of the mediators of one view. While registered it passes the view's mediate requests on
	/// to MediateViewSignal, and the view's cleanUp removes it from the cache.
	/// </summary>
	public class Mediator<T> : IMediator<T> where T : IMediatableView
	{
		[Inject]
		public MediateViewSignal mediateView { get; set; }

		[Inject]
		public IMediatorCache mediatorCache { get; set; }

		public T view { get; private set; }

		public Type viewType
		{
			get { return typeof(T); }
		}

		public virtual void SetView(IMediatableView view)
		{
			this.view = (T)view;
		}

		public virtual void OnRegister()
		{
			view.mediate += Mediate;
			view.cleanUp += CleanUp;
		}

		public virtual void OnRemove()
		{
			view.mediate -= Mediate;
			view.cleanUp -= CleanUp;
		}

		protected virtual void Mediate(IMediatableView subView)
		{
			mediateView.Dispatch(subView);
		}

		protected virtual void CleanUp()
		{
			mediatorCache.Remove(this);
		}
	}
}
