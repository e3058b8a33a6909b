using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Sets up the game context of a tutorial: the board, the tutorial hand and the tutorial UI.
	/// The context is hidden once the tutorial is finished.
	/// </summary>
	public class TutorialGameContextMediator : Mediator<ITutorialGameContextView>
	{
		[Inject] public ITutorial tutorial { get; set; }
		[Inject] public TutorialFinishedSignal tutorialFinished { get; set; }

		private IMediatableView _tutorialUIView;

		public override void OnRegister()
		{
			mediateView.Dispatch(view.CreateSubView("Prefabs/Game/Board"));
			mediateView.Dispatch(view.tutorialView);
			if (tutorial.hasSteps)
			{
				_tutorialUIView = view.GetUIRootView(UIScreenTypeId.UGUI).CreateSubView("Prefabs/UI/TutorialUIScreen");
				mediateView.Dispatch(_tutorialUIView);
			}
			tutorialFinished.AddListener(OnTutorialFinished);
			view.SetVisibility(true);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			if (_tutorialUIView != null)
			{
				_tutorialUIView.Remove();
			}
			tutorialFinished.RemoveListener(OnTutorialFinished);
			base.OnRemove();
		}

		private void OnTutorialFinished()
		{
			view.SetVisibility(false);
		}
	}
}
