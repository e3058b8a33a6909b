/*
 * Removes the game when the UI moves to a screen stack that does not include this view's screen.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
	public class GameContainerMediator : Mediator<IGameContainerView>
	{
		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		[Inject]
		public UITransitionSignal uiTransitionSignal { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		private string _screenId;

		public override void OnRegister()
		{
			_screenId = uiFlow.GetScreenId(view.viewId);
			// The listener added here is removed again in OnRemove.
			uiTransitionSignal.AddListener(HandleUITransitionSignal);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			uiTransitionSignal.RemoveListener(HandleUITransitionSignal);
			base.OnRemove();
		}

		void HandleUITransitionSignal(string targetScreenStack)
		{
			// A plain substring test on the target stack string.
			if (!targetScreenStack.Contains(_screenId))
			{
				removeGame.Dispatch();
				view.Remove();
			}
		}
	}
}
