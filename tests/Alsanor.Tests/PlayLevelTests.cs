using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Player;
using strange.extensions.context.impl;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>
	/// A level played through the headless contexts as the Player joins them (world 0, level 2: ten Color1
	/// and ten Color2 items in 16 moves, no tutorial).
	/// </summary>
	public class PlayLevelTests
	{
		private readonly HeadlessPlayer _player;
		private readonly IBoard _board;

		public PlayLevelTests()
		{
			HeadlessStart.Prepare();
			_player = new HeadlessPlayer(0, 1);
			_board = _player.game.GetInstance<IBoard>();
			Assert.True(_player.RunUntilInput());
		}

		private T Get<T>()
		{
			return _player.game.GetInstance<T>();
		}

		private List<PossibleMove> LegalMoves()
		{
			return Moves.Legal(_player);
		}

		private ColorId ColorAfterSwap(Move move, int index)
		{
			int from = index == move.origin ? move.target : index == move.target ? move.origin : index;
			var item = _board.GetItemAt(LayerId.Items, from);
			return item.HasComponent(CId.ItemColor) ? item.GetComponent<ItemColor>(CId.ItemColor).id : ColorId.None;
		}

		private void Swap(Move move)
		{
			_player.Tap(move.origin);
			_player.Tap(move.target);
		}

		[Fact]
		public void ALegalSwapScoresAndPlayingOnEndsTheLevelOnTheUser()
		{
			var score = Get<IScore>();
			var round = Get<IRound>();
			var user = _player.app.GetInstance<IUser>();
			int livesBefore = user.lives;

			// A move that matches an objective's colour where the board has one.
			var first = LegalMoves().OrderByDescending(m => m.resultingCombos.Any(c => c.items.Any(i => ColorAfterSwap(m.move, i) is ColorId.Color1 or ColorId.Color2))).First();
			Swap(first.move);
			// False when the cascades of this move already won the level.
			_player.RunUntilInput();

			Assert.True(score.amount > 0);
			Assert.Equal(1, round.moves);

			int turns = 0;
			while (_player.RunUntilInput() && turns++ < 100)
			{
				Swap(LegalMoves().First().move);
			}
			Assert.True(Get<IObjectives>().GetProgress().amountCollected > 0);
			var result = Get<ILastRoundStatistics>().result;
			Assert.Contains(result, new[] { LastRoundStatistics.Result.Won, LastRoundStatistics.Result.Lost });
			if (result == LastRoundStatistics.Result.Won)
			{
				Assert.True(user.GetScore(0, 1) > 0);
			}
			else
			{
				Assert.Equal(livesBefore - 1, user.lives);
			}
		}

		[Fact]
		public void AnIllegalSwapIsRevertedWithTheBoardUnchanged()
		{
			var legal = LegalMoves().SelectMany(m => new[] { (m.move.origin, m.move.target), (m.move.target, m.move.origin) }).ToHashSet();
			var illegal = _board.allIndices.Where(i => !_board.IsInvisible(i))
				.SelectMany(i => _board.GetNeighborIndices(i).Where(n => n >= 0 && !_board.IsInvisible(n)).Select(n => (i, n)))
				.First(pair => !legal.Contains(pair) && _board.GetGridY(pair.Item1) > 0 && _board.GetGridY(pair.Item2) > 0);
			string before = _player.Board();

			_player.Tap(illegal.Item1);
			_player.Tap(illegal.Item2);
			Assert.True(_player.RunUntilInput());

			Assert.Equal(before, _player.Board());
			Assert.Equal(0, Get<IRound>().moves);
		}
	}

	/// <summary>
	/// The tutorial of world 0's first level (configs/tutorials.json) on the level's fixed board: its covers leave
	/// only the swap the helping hand shows, the player's swap advances it, and the next step's swap the game
	/// plays by itself before the last step frees the board.
	/// </summary>
	public class TutorialTests
	{
		[Fact]
		public void ThePlayerSwapsTheShownCellsThenTheGamePlaysTheNextShownSwap()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 0);
			var shown = new List<string>();
			player.game.GetInstance<ShowTutorialStepSignal>().AddListener(data => shown.Add(data.text));
			Assert.True(player.RunUntilInput());
			var board = player.game.GetInstance<IBoard>();
			var tutorial = player.game.GetInstance<ITutorial>();
			var hand = tutorial.GetCurrentStep().helpingHand.Select(p => board.GetIndex(p.x, p.y)).ToArray();
			Assert.Equal(0, tutorial.stepIndex);
			var forced = Assert.Single(Moves.Legal(player)).move;
			Assert.Equal(hand.Order(), new[] { forced.origin, forced.target }.Order());

			player.Tap(hand[0]);
			player.Tap(hand[1]);
			Assert.True(player.RunUntilInput());

			// The player's swap collected four Color0; the game swapped the next step's cells itself.
			Assert.Equal(new[] { "tutorial_w0_01_watch", "tutorial_w0_01_objective" }, shown);
			Assert.Equal(2, player.game.GetInstance<IRound>().moves);
			Assert.InRange(player.game.GetInstance<IObjectives>().GetProgress().amountCollected, 4, 19);
			Assert.True(Moves.Legal(player).Count > 1);
		}
	}

	/// <summary>
	/// A level lost: world 0, level 8 (forty Color3 items) played with its last move left.
	/// </summary>
	public class LevelLostTests
	{
		[Fact]
		public void OutOfMovesTheLevelIsLostAndGivingUpTakesALifeAndSavesTheUser()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 7);
			Assert.True(player.RunUntilInput());
			var user = player.app.GetInstance<IUser>();
			int livesBefore = user.lives;
			bool saved = false;
			player.app.GetInstance<SaveUserSignal>().AddListener(localOnly => saved = true);
			player.game.GetInstance<IRound>().maxMoves = 1;

			Moves.Swap(player, Moves.AnyLegal(player));
			Assert.False(player.RunUntilInput());

			// The lost screen offers more moves; no life is taken yet.
			Assert.Equal(PhaseType.Losing, player.game.GetInstance<IGamePhases>().currentType);
			Assert.Equal(LossReasonId.OutOfMoves, player.app.GetInstance<IUIState>().lost.lossReason);
			Assert.Equal(livesBefore, user.lives);
			saved = false;
			// Giving up on the lost screen, as ExtraMovesMediator does.
			player.app.GetInstance<HandleGiveUpSignal>().Dispatch();
			Assert.Equal(livesBefore - 1, user.lives);
			Assert.True(saved);
			Assert.Equal(LastRoundStatistics.Result.Lost, player.game.GetInstance<ILastRoundStatistics>().result);
		}
	}
}
