using System;
using System.IO;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Player;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Entitas;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>
	/// The headless app context starts in Awake, its async chain binds everything and
	/// StartHeadlessApp mediates the view and sends "!Init" to the UI flow.
	/// </summary>
	public class StartAppTests
	{
		[Fact]
		public void AwakeMediatesTheAppViewAndShowsTheFirstScreen()
		{
			HeadlessStart.Prepare();
			var view = new HeadlessAppView();
			view.Awake();
			var app = ((CrossContext)view.context).injectionBinder;

			// "!Init" is dropped unless the config refresh loaded ui.json's transitions first.
			Assert.Equal("Background", app.GetInstance<IUIFlow>().screenStack);
			var mediator = Assert.Single(app.GetInstance<IMediatorCache>().mediators);
			Assert.Same(view, Assert.IsType<AppMediator>(mediator).view);
		}
	}

	/// <summary>
	/// The game's mediator layer and the teardown of a game context:
	/// the app mediates the game's container view; leaving the game's screen removes the game, after
	/// which the shared frame signal no longer reaches the game context's commands.
	/// </summary>
	public class GameTeardownTests
	{
		private class ContainerView : IGameContainerView
		{
			public event Action<IMediatableView> mediate;
			public event Action cleanUp;
			public bool removed;

			public string viewId { get; set; }

			public Type GetViewType()
			{
				return GetType();
			}

			public void Mediate(IMediatableView view)
			{
				mediate?.Invoke(view);
			}

			public IMediatableView CreateSubView(string prefabId)
			{
				return null;
			}

			public void Init()
			{
			}

			/// <summary>
			/// As MediatableView.Remove: tells the mediators to clean up.
			/// </summary>
			public void Remove()
			{
				removed = true;
				cleanUp?.Invoke();
			}
		}

		[Fact]
		public void LeavingTheGameScreenDetachesTheGameContextFromSharedSignals()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 0);
			Assert.True(player.RunUntilInput());
			var queue = player.game.GetInstance<ICommandQueue>();
			var frameUpdate = player.app.GetInstance<FrameUpdateSignal>();
			var appMediators = player.app.GetInstance<IMediatorCache>();
			var container = new ContainerView { viewId = "Prefabs/Game/Game" };

			player.app.GetInstance<MediateViewSignal>().Dispatch(container);
			Assert.Contains(appMediators.mediators, m => m is GameContainerMediator && ((GameContainerMediator)m).view == container);
			int runs = 0;
			queue.Add(() => runs++);
			frameUpdate.Dispatch();
			Assert.Equal(1, runs);

			player.app.GetInstance<ManagedViewEventSignal>().Dispatch("!ShowWorldMap");

			Assert.True(container.removed);
			Assert.DoesNotContain(appMediators.mediators, m => m is GameContainerMediator);
			Assert.False(player.game.GetInstance<IGame>().loaded);
			queue.Add(() => runs++);
			frameUpdate.Dispatch();
			Assert.Equal(1, runs);
		}
	}

	/// <summary>
	/// The board's systems as the running phases execute them on each frame.
	/// </summary>
	public class BoardSystemsTests
	{
		private readonly HeadlessPlayer _player;

		public BoardSystemsTests()
		{
			HeadlessStart.Prepare();
			_player = new HeadlessPlayer(0, 0);
			Assert.True(_player.RunUntilInput());
		}

		private T Get<T>()
		{
			return _player.game.GetInstance<T>();
		}

		/// <summary>
		/// One frame as the host runs it: the time ticker, then the shared frame signal.
		/// </summary>
		private void RunFrame()
		{
			Get<ITimeTicker>().Update(1f / 60f);
			Get<FrameUpdateSignal>().Dispatch();
		}

		private void MoveItemTo(Entity item, int target, float duration)
		{
			Get<MoveItemToSignal>().Dispatch(new MoveItemData { item = item, targetIndex = target, duration = duration, updateBoardPosition = false });
		}

		private (float, float) ScreenOf(Entity item)
		{
			var position = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
			return (position.x, position.y);
		}

		[Fact]
		public void TheInputPhaseMovesItemsAndPlaysQueuedMovesInTurn()
		{
			var board = Get<IBoard>();
			Func<int, (float, float)> cell = i => (board.GetScreenX(board.GetGridX(i)), board.GetScreenY(board.GetGridY(i), board.GetGridX(i)));
			int[] cells = board.allIndices.Where(i => !board.IsInvisible(i) && board.GetItemAt(LayerId.Items, i)?.HasComponent(CId.ViewComponent) == true).Take(2).ToArray();
			var first = board.GetItemAt(LayerId.Items, cells[0]);
			var second = board.GetItemAt(LayerId.Items, cells[1]);
			MoveItemTo(first, cells[1], 0);
			MoveItemTo(first, cells[0], 0);
			MoveItemTo(second, cells[0], 1);

			RunFrame();

			// The first move is done and the queued one takes its place; the render system after
			// the move has pushed the position to the view.
			Assert.Equal(cell(cells[1]), ScreenOf(first));
			Assert.True(first.HasComponent(CId.Moving));
			Assert.False(first.HasComponent(CId.MovingQueue));
			Assert.False(first.HasComponent(CId.UpdateScreenPosition));
			Assert.NotEqual(cell(cells[1]), ScreenOf(second));
			Assert.NotEqual(cell(cells[0]), ScreenOf(second));
			var secondBefore = ScreenOf(second);

			RunFrame();

			// The first item leaves the system in the frame; the item after it still moves on.
			Assert.Equal(cell(cells[0]), ScreenOf(first));
			Assert.False(first.HasComponent(CId.Moving));
			Assert.NotEqual(secondBefore, ScreenOf(second));
			Assert.True(second.HasComponent(CId.Moving));
			Assert.Equal(PhaseType.ReceivingInput, Get<IGamePhases>().currentType);
		}
	}
}
