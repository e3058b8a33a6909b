using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Player;
using Alsanor.Solvovio;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using Xunit;

namespace Alsanor.Tests
{
	internal static class Moves
	{
		public static List<PossibleMove> Legal(HeadlessPlayer level)
		{
			var moves = new List<PossibleMove>();
			level.game.GetInstance<IFindPossibleMovesHelper>().Execute(moves, level.game.GetInstance<IBoard>().allIndices, false, true);
			return moves;
		}

		public static Move AnyLegal(HeadlessPlayer level)
		{
			return Legal(level).First().move;
		}

		public static void Swap(HeadlessPlayer level, Move move)
		{
			level.Tap(move.origin);
			level.Tap(move.target);
		}
	}

	/// <summary>
	/// An in-game boost as the boost buttons start it (IBoost.Activate dispatches the boost's
	/// activation), then the tap that picks its cell, on the level that grants TileClear (world 0, level 3).
	/// </summary>
	public class InGameBoostTests
	{
		[Fact]
		public void TileClearHitsTheTappedDirtAndSpendsOneBoost()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 2);
			Assert.True(player.RunUntilInput());
			var board = player.game.GetInstance<IBoard>();
			var phases = player.game.GetInstance<IGamePhases>();
			var boostData = player.app.GetInstance<IUser>().GetBoostData(BoostType.TileClear);
			boostData.amount = 2;
			int dirt = board.allIndices.First(i => board.GetItemAt(LayerId.Items, i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Dirt);

			player.game.GetInstance<IBoost>().Activate(BoostType.TileClear);
			Assert.Equal(PhaseType.ActivatingBoost, phases.currentType);
			// A cell off the board is no target: the boost waits on.
			player.game.GetInstance<HandleTapInputSignal>().Dispatch(board.allIndices.First(board.IsInvisible));
			Assert.Equal((PhaseType.ActivatingBoost, 2), (phases.currentType, boostData.amount));
			player.game.GetInstance<HandleTapInputSignal>().Dispatch(dirt);

			Assert.Equal(PhaseType.HandleBoost, phases.currentType);
			Assert.Equal(1, boostData.amount);
			Assert.Equal(1, player.game.GetInstance<ILastRoundStatistics>().boostsUsed[BoostType.TileClear]);
			// Only the tapped item is hit.
			Assert.Equal(new[] { dirt }, board.allIndices.Where(i => board.GetItemAt(LayerId.Items, i).HasComponent(CId.Damage)));
			var collected = player.game.GetInstance<IRoundStats>().typesCollected;
			// The cascades after it may collect more dirt, up to all of it, which wins the level.
			player.RunUntilInput();
			Assert.InRange(collected[ItemTypeId.Dirt], 1, 6);
			// A boost is not a move.
			Assert.Equal(0, player.game.GetInstance<IRound>().moves);
		}
	}

	/// <summary>
	/// The boosts without a target: Hailstorm and SuperDroneDelivery run on the first tap anywhere
	/// (world 0, level 6, which has no objective the boosts' cascades could complete).
	/// </summary>
	public class BoostWithoutInputTests
	{
		[Fact]
		public void HailstormHitsTheBoardAndSuperDroneDeliveryDropsBullets()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 5);
			Assert.True(player.RunUntilInput());
			var board = player.game.GetInstance<IBoard>();
			var boost = player.game.GetInstance<IBoost>();
			var user = player.app.GetInstance<IUser>();
			user.GetBoostData(BoostType.Hailstorm).amount = 1;
			user.GetBoostData(BoostType.SuperDroneDelivery).amount = 1;
			Func<ItemTypeId, int> count = type => board.allIndices.Count(i => board.GetItemAt(LayerId.Items, i)?.GetComponent<ItemType>(CId.ItemType)?.id == type);
			Func<int> hit = () => board.allIndices.SelectMany(board.GetItemsAt).Count(e => e.HasComponent(CId.Damage));

			boost.Activate(BoostType.Hailstorm);
			player.game.GetInstance<HandleTapInputSignal>().Dispatch(0);
			Assert.Equal(PhaseType.HandleBoost, player.game.GetInstance<IGamePhases>().currentType);
			Assert.InRange(hit(), player.app.GetInstance<ISettings>().hailstormHitCount, board.count);
			Assert.Equal(0, user.GetBoostData(BoostType.Hailstorm).amount);
			Assert.True(player.RunUntilInput());

			int bullets = count(ItemTypeId.Bullet);
			boost.Activate(BoostType.SuperDroneDelivery);
			player.game.GetInstance<HandleTapInputSignal>().Dispatch(0);
			Assert.Equal(bullets + player.app.GetInstance<ISettings>().superDroneDeliveryBoostAmount, count(ItemTypeId.Bullet));
			Assert.Equal(0, user.GetBoostData(BoostType.SuperDroneDelivery).amount);
		}
	}

	/// <summary>
	/// Pregame boosts chosen on the start screen run before the round starts and are paid for with
	/// the first move (world 0, level 2, which has no tutorial; neither boost is introduced there).
	/// </summary>
	public class PregameBoostTests
	{
		[Fact]
		public void PregameBoostsSpawnSpecialsAndChargeTheCompanionThenThePlayerPaysOnTheFirstMove()
		{
			var boosts = new[] { BoostType.PrechargeCompanion, BoostType.SuperDroneBulletBombRainbow };
			HeadlessStart.Prepare();
			var level = new HeadlessPlayer(0, 1, app =>
			{
				app.GetInstance<IPregameBoost>().activatedBoosts.AddRange(boosts);
				foreach (var type in boosts)
				{
					app.GetInstance<IUser>().GetBoostData(type).amount = 2;
				}
			});
			Assert.True(level.RunUntilInput());
			var board = level.game.GetInstance<IBoard>();
			var types = board.allIndices.Select(i => board.GetItemAt(LayerId.Items, i)).Where(e => e != null && e.HasComponent(CId.ItemType))
				.Select(e => e.GetComponent<ItemType>(CId.ItemType).id).ToList();

			Assert.Equal(GameMode.Running, level.game.GetInstance<IRound>().gameMode);
			Assert.Contains(ItemTypeId.Bullet, types);
			Assert.Contains(ItemTypeId.Bomb, types);
			Assert.Contains(ItemTypeId.Rainbow, types);
			Assert.Equal((CompanionState.Ready, 1f), (level.game.GetInstance<ICompanion>().state, level.game.GetInstance<ICompanion>().chargeLevel));
			var pregame = level.app.GetInstance<IPregameBoost>();
			Assert.Empty(pregame.activatedBoosts);
			Assert.Equal(boosts.OrderBy(b => b), pregame.executedBoosts.OrderBy(b => b));

			Moves.Swap(level, Moves.AnyLegal(level));
			level.RunUntilInput();

			Assert.Empty(pregame.executedBoosts);
			foreach (var type in boosts)
			{
				Assert.Equal(1, level.app.GetInstance<IUser>().GetBoostData(type).amount);
				Assert.Equal(1, level.game.GetInstance<ILastRoundStatistics>().boostsUsed[type]);
			}
		}
	}

	/// <summary>
	/// A boss battle, on world 0's boss level (level 7, against Lrrr): the player's and the boss's turns
	/// alternate, each turn's cleared drones hurting the other side.
	/// </summary>
	public class BossBattleTests
	{
		[Fact]
		public void TheBossAnswersEachMoveAndClearedDronesHurtTheOtherSide()
		{
			HeadlessStart.Prepare();
			var level = new HeadlessPlayer(0, 6);
			Assert.True(level.RunUntilInput());
			var players = level.game.GetInstance<IBossBattle>().players;
			Assert.Equal(3, level.game.GetInstance<IBossBattle>().colorCombo.Count);
			Assert.Equal((200, 0), (players[PlayerTypeId.Boss].hitpoints, players[PlayerTypeId.Boss].damage));
			Assert.Equal(PlayerTypeId.User, level.game.GetInstance<IRound>().currentPlayerType);

			Moves.Swap(level, Moves.AnyLegal(level));
			Assert.True(level.RunUntilInput());

			// The boss has moved in turn and the board is the player's again.
			Assert.Equal(PlayerTypeId.User, level.game.GetInstance<IRound>().currentPlayerType);
			Assert.Equal(2, level.game.GetInstance<IRound>().moves);
			Assert.True(players[PlayerTypeId.Boss].damage >= 3);
			Assert.True(players[PlayerTypeId.User].damage >= 3);
		}
	}

	/// <summary>
	/// A cannon gem placed on the board from the level's cells, as the game's start builds the board (InitItem):
	/// its colour comes from the items' colours and its direction from the items' options, as a cannon's does.
	/// </summary>
	public class CannonGemFromLevelDataTests
	{
		[Fact]
		public void ACannonGemTakesItsDirectionFromTheOptionsNotFromItsColour()
		{
			HeadlessStart.Prepare();
			// World 0, level 2 with one cell written as a level file holds a cannon gem: colour 2, direction 4 in its options.
			var player = new HeadlessPlayer(0, 1, app =>
			{
				var level = app.GetInstance<ILevelDataProvider>().currentLevel;
				level.SetToLayer("items", "types", 3, 3, Utils.ItemConfig.cannonGemType);
				level.SetToLayer("items", "colors", 3, 3, "2");
				level.SetToLayer("items", "options", 3, 3, "4");
			});
			var board = player.game.GetInstance<IBoard>();
			var gem = board.GetItemAt(LayerId.Items, board.GetIndex(3, 3 - board.scrollOffset));

			Assert.Equal(ItemTypeId.CannonGem, gem.GetComponent<ItemType>(CId.ItemType).id);
			Assert.Equal(ColorId.Color2, gem.GetComponent<ItemColor>(CId.ItemColor).id);
			// The rotate event the gem's view turns its sprite by, not yet rendered.
			var rotate = gem.GetComponent<ItemEvents>(CId.ItemEvents).events.Single(e => e.id == ItemEventId.Rotate);
			Assert.Equal(4, rotate.options["direction"]);
		}
	}

	/// <summary>
	/// A board piece (ComponentView with a ComponentEffectView) sent back to the PrefabService's pool and handed out
	/// again: the last hurrah's faster effects end with the piece's first life.
	/// </summary>
	public class PooledPieceEffectTests : SceneServices
	{
		[Fact]
		public void APieceReusedAfterTheLastHurrahReportsItsEffectsFullLength()
		{
			// The pieces find the PrefabService on the object tagged Services, which pools them.
			_services.tag = "Services";
			var prefabs = _services.AddComponent<PrefabService>();
			prefabs.poolingEnabled = true;
			prefabs.poolAnchor = new UnityEngine.GameObject("PrefabServicePool");
			prefabs.poolAnchor.transform.SetParent(_services.transform, false);
			// Prefabs are not in the scene: inactive until a copy is woken; kept under the services so the test's end removes them.
			var effect = new UnityEngine.GameObject("DissolveEffect");
			effect.SetActive(false);
			effect.transform.SetParent(_services.transform, false);
			effect.AddComponent<EffectView>().duration = 0.6f;
			var prefab = new UnityEngine.GameObject("CannonGemPrefab");
			prefab.SetActive(false);
			prefab.transform.SetParent(_services.transform, false);
			var effects = prefab.AddComponent<ComponentEffectView>();
			effects.activatedEffects.AddRange(Enumerable.Range(0, (int)ItemEventId.Dissolve + 1).Select(id => new ComponentEffectView.ListContainer()));
			effects.activatedEffects[(int)ItemEventId.Dissolve].list.Add(effect);
			// As the PrefabService makes a piece while none is pooled; the copy wakes when activated.
			var piece = UnityEngine.Object.Instantiate(prefab);
			piece.SetActive(true);
			var view = piece.GetComponent<ComponentView>();
			view.prefabId = "Prefabs/Game/Items/CannonGemPrefab";
			Func<ItemEventId, float> play = id => view.HandleItemEvents(new List<ItemEvents.Event> { new ItemEvents.Event { id = id } });

			Assert.Equal(0.6f, play(ItemEventId.Dissolve), 3);
			play(ItemEventId.LastHurrah);
			Assert.Equal(0.2f, play(ItemEventId.Dissolve), 3);
			// The level's end sends the piece back to the pool, and the next board takes it out again.
			view.Remove();
			Assert.Same(piece, prefabs.GetInstance(view.prefabId));

			Assert.Equal(0.6f, play(ItemEventId.Dissolve), 3);
		}
	}
}
