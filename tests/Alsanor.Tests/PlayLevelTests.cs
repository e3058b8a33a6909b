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
	/// The job "play a level", through the headless contexts as the Player joins them, on the level that
	/// configs/ holds (world 0, level 1: twelve Color0 items in 15 moves).
	/// </summary>
	public class PlayLevelTests
	{
		private readonly HeadlessPlayer _player;
		private readonly IBoard _board;

		public PlayLevelTests()
		{
			HeadlessStart.Prepare();
			_player = new HeadlessPlayer(0, 0);
			_board = _player.game.GetInstance<IBoard>();
			Assert.True(_player.RunUntilInput());
		}

		private T Get<T>()
		{
			return _player.game.GetInstance<T>();
		}

		private List<PossibleMove> LegalMoves()
		{
			var moves = new List<PossibleMove>();
			Get<IFindPossibleMovesHelper>().Execute(moves, _board.allIndices, false, true);
			return moves;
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

			// A move that matches the objective's colour where the board has one.
			var first = LegalMoves().OrderByDescending(m => m.resultingCombos.Any(c => c.items.Any(i => ColorAfterSwap(m.move, i) == ColorId.Color0))).First();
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
				Assert.True(user.GetScore(0, 0) > 0);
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
}
