using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Turns the board view's taps and drags into the input signals, and gives the view the item
	/// views and touch colliders that the game logic asks for.
	/// </summary>
	public class BoardMediator : Mediator<IBoardView>
	{
		[Inject] public HandleTapInputSignal handleTapInput { get; set; }
		[Inject] public HandleDragInputSignal handleDragInput { get; set; }
		[Inject] public AddViewComponentSignal addViewComponent { get; set; }
		[Inject] public AddTouchColliderSignal addTouchCollider { get; set; }
		[Inject] public GameStartedSignal gameStarted { get; set; }
		[Inject] public GameEndedSignal gameEnded { get; set; }
		[Inject] public ICurrentMove move { get; set; }

		public override void OnRegister()
		{
			view.onTapped += OnTapped;
			view.onDragStarted += OnDragStarted;
			view.onDragged += OnDragged;
			addViewComponent.AddListener(OnAddViewComponent);
			addTouchCollider.AddListener(view.AddTouchCollider);
			gameStarted.AddListener(OnGameStarted);
			gameEnded.AddListener(OnGameEnded);
			base.OnRegister();
		}

		public override void OnRemove()
		{
			view.onTapped -= OnTapped;
			view.onDragStarted -= OnDragStarted;
			view.onDragged -= OnDragged;
			addViewComponent.RemoveListener(OnAddViewComponent);
			addTouchCollider.RemoveListener(view.AddTouchCollider);
			gameStarted.RemoveListener(OnGameStarted);
			gameEnded.RemoveListener(OnGameEnded);
			base.OnRemove();
		}

		/// <summary>
		/// The item's creation index names its view, so the view can be found again.
		/// </summary>
		private void OnAddViewComponent(ViewComponent viewComponent, string id)
		{
			viewComponent.view = view.CreateViewComponent(viewComponent.prefabId, id);
		}

		private void OnTapped(int index)
		{
			if (view.acceptingInput)
			{
				handleTapInput.Dispatch(index);
			}
		}

		/// <summary>
		/// HandleDragInput swaps only while a drag is marked as started.
		/// </summary>
		private void OnDragStarted(int index)
		{
			if (view.acceptingInput)
			{
				move.dragStarted = true;
			}
		}

		private void OnDragged(int origin, int target)
		{
			if (view.acceptingInput)
			{
				handleDragInput.Dispatch(new PairData(origin, target));
			}
		}

		private void OnGameStarted()
		{
			view.acceptingInput = true;
		}

		private void OnGameEnded()
		{
			view.acceptingInput = false;
		}
	}
}
