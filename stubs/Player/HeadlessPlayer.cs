// Stand-in for the Unity player: the host's part of the headless start. It creates the headless app and
// game views and calls Awake, runs frames as TickService.LateUpdate does, and passes the board's taps on.
using System.Text;
using Alsanor.Futurama;
using Entitas;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace Alsanor.Player
{
	public class HeadlessPlayer
	{
		const float FRAME = 1f / 60f;
		const float SLOW_UPDATE_INTERVAL = 0.2f;
		const int MAX_FRAMES_TO_INPUT = 60 * 60;
		const int FRAMES_WAITING = 60;

		float _slowDelay;

		/// <summary>The app context's binder and the level's game context binder.</summary>
		public readonly IInjectionBinder app;
		public readonly IInjectionBinder game;

		/// <summary>beforeGame, if given, sees the app's binder after the level is chosen and before the game starts.</summary>
		public HeadlessPlayer(int world, int level, System.Action<IInjectionBinder> beforeGame = null)
		{
			var appView = new HeadlessAppView();
			appView.Awake();
			app = ((CrossContext)appView.context).injectionBinder;
			var levels = app.GetInstance<ILevelDataProvider>();
			levels.SetCurrentWorld(world);
			levels.SetCurrentLevel(level);
			if (beforeGame != null)
			{
				beforeGame(app);
			}

			var gameView = new HeadlessGameView();
			gameView.Awake();
			game = ((CrossContext)gameView.context).injectionBinder;
		}

		/// <summary>
		/// Runs frames until the board has waited for input for a second, as the engine runs frames while the
		/// player looks (a tutorial's shown move starts by itself after a delay); false if it does not within a
		/// minute of game time.
		/// </summary>
		public bool RunUntilInput()
		{
			var phases = game.GetInstance<IGamePhases>();
			int waiting = 0;
			for (int i = 0; i < MAX_FRAMES_TO_INPUT; i++)
			{
				waiting = phases.currentType == PhaseType.ReceivingInput ? waiting + 1 : 0;
				if (waiting > FRAMES_WAITING)
				{
					return true;
				}
				RunFrame();
			}
			return false;
		}

		/// <summary>The tap the board reports for a cell.</summary>
		public void Tap(int index)
		{
			game.GetInstance<HandleTapInputSignal>().Dispatch(index);
			RunFrame();
		}

		/// <summary>One frame: the engine's, then what TickService.LateUpdate does.</summary>
		void RunFrame()
		{
			UnityEngine.PlayerLoop.RunFrame(FRAME);
			var timeTicker = game.GetInstance<ITimeTicker>();
			timeTicker.Update(FRAME);
			game.GetInstance<FrameUpdateSignal>().Dispatch();
			_slowDelay += FRAME;
			if (_slowDelay > SLOW_UPDATE_INTERVAL)
			{
				timeTicker.SlowUpdate(_slowDelay);
				game.GetInstance<SlowUpdateSignal>().Dispatch(_slowDelay);
				_slowDelay = 0;
			}
		}

		/// <summary>
		/// One line a row, led by the index of its first cell, and one letter a cell: the colour of the item
		/// (A to F), '#' for an item without a colour, '.' for no item, ' ' for a cell off the board.
		/// </summary>
		public string Board()
		{
			var board = game.GetInstance<IBoard>();
			var text = new StringBuilder();
			for (int y = 0; y < board.height; y++)
			{
				text.AppendFormat("{0,3} ", board.GetIndex(0, y));
				for (int x = 0; x < board.width; x++)
				{
					int index = board.GetIndex(x, y);
					Entity item = board.GetItemAt(LayerId.Items, index);
					if (board.IsInvisible(index))
					{
						text.Append(' ');
					}
					else if (item == null || board.IsNullEntity(item))
					{
						text.Append('.');
					}
					else if (item.HasComponent(CId.ItemColor) && item.GetComponent<ItemColor>(CId.ItemColor).id < ColorId.None)
					{
						text.Append((char)('A' + (int)item.GetComponent<ItemColor>(CId.ItemColor).id));
					}
					else
					{
						text.Append('#');
					}
				}
				text.AppendLine();
			}
			return text.ToString();
		}
	}
}
