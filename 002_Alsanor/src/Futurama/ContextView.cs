using Alsanor.Strange.Mediators;
using strange.extensions.context.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The MonoBehaviour at the root of a context. Awake creates the context, whose async start runs
	/// at once; Start calls Init, which runs the sync start and then ContextStarted.
	/// </summary>
	public abstract class ContextView : MediatableView, IContextView
	{
		private IFuturamaContext _context;

		public abstract IFuturamaContext GetContext();

		public abstract void ContextStarted();

		protected override void Awake()
		{
			base.Awake();
			_context = GetContext();
		}

		protected override void Start()
		{
			base.Start();
			Init();
		}

		public override void Init()
		{
			base.Init();
			_context.StartSync();
			ContextStarted();
		}

		/// <summary>
		/// The active UI roots on and below this view.
		/// </summary>
		public IUIRootView[] GetUIRootViews()
		{
			return GetComponentsInChildren<IUIRootView>();
		}

		public void SetTargetFrameRate(int targetFrameRate)
		{
			Application.targetFrameRate = targetFrameRate;
		}

		/// <summary>
		/// Detaches the context, so a context made later starts afresh when this was the first one.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_context != null && Context.firstContext != null)
			{
				Context.firstContext.RemoveContext(_context);
			}
			_context = null;
		}
	}
}
