using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Futurama;
using Alsanor.Player;
using Alsanor.Services.Core.Data;
using Alsanor.ThreadSafe;
using Alsanor.Utils;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>Reading the configs: what the game's models hold after RefreshFromConfig.</summary>
	public class ConfigTests
	{
		private readonly IInjectionBinder _app = HeadlessApp.Start(0);

		[Fact]
		public void SettingsWorldsAndTheFirstLevelHoldTheConfigValues()
		{
			var settings = _app.GetInstance<ISettings>();
			Assert.Equal(new DateTime(2099, 1, 1, 0, 0, 0, DateTimeKind.Utc), settings.alternateMusicStartDate);
			Assert.Equal(18, settings.dailyBucksPopupLevel);
			Assert.Equal(5, settings.readerDetection.minLevel);
			Assert.Equal(new[] { ItemTypeId.Caged, ItemTypeId.Marmalade, ItemTypeId.Layered }, settings.autoFillObjectiveTypes);
			// Keys the config leaves out keep their defaults.
			Assert.Equal(5, settings.maxLives);
			Assert.Equal(600, settings.livesRefillTimeSeconds);

			var levels = _app.GetInstance<ILevelDataProvider>();
			Assert.Equal(new[] { "world0" }, levels.worlds);
			var level = levels.currentLevel;
			Assert.Equal("w0_01", level.name);
			Assert.Equal((15, 7, 8), (level.maxMoves, level.width, level.height));
			Assert.Empty(level.typeWinningConditions);
			var condition = Assert.Single(level.colorWinningConditions);
			Assert.Equal((20, ColorId.Color0), (condition.amount, Assert.Single(condition.colors)));
			Assert.Equal(CompanionTypeId.Empty, level.companionType);
			Assert.Equal(2, level.GetStarsForScore(3000));
			Assert.Equal("o", level.GetFromLayer("items", "types", 0, 0));
			Assert.Equal("*", level.GetFromLayer("items", "types", 1, 7));
			Assert.Equal("-", level.GetFromLayer("fields", "types", 0, 7));
		}

		[Fact]
		public void LevelConditionsParseAndALevelSurvivesItsSerializeRoundTrip()
		{
			var levels = _app.GetInstance<ILevelDataProvider>();
			var dirt = levels.GetLevelFromConfig("world0", 2);
			var pair = levels.GetLevelFromConfig("world0", 3);

			// "dirt" is an item type written in lower case, "Color0,Color3" one objective over two colours.
			Assert.Equal(6, dirt.typeWinningConditions[ItemTypeId.Dirt]);
			Assert.Equal("d", dirt.GetFromLayer("items", "types", 2, 3));
			Assert.Equal(new[] { BoostType.TileClear }, dirt.ingameBoosts);
			var condition = Assert.Single(pair.colorWinningConditions);
			Assert.Equal(24, condition.amount);
			Assert.Equal(new[] { ColorId.Color0, ColorId.Color3 }, condition.colors);
			foreach (var level in new[] { dirt, pair })
			{
				// The same size, values and cells on the board (matrices the level file leaves out may differ beyond it).
				var clone = level.Clone();
				Assert.Equal((level.width, level.height), (clone.width, clone.height));
				var saved = level.Serialize();
				var cloneSaved = clone.Serialize();
				var layers = (Dictionary<string, Dictionary<string, List<string>>>)saved["layers"];
				saved.Remove("layers");
				cloneSaved.Remove("layers");
				Assert.Equal(JSON.Serialize(saved), JSON.Serialize(cloneSaved));
				foreach (var matrix in layers.SelectMany(layer => layer.Value.Keys.Select(type => (layer.Key, type))))
				{
					for (int cell = 0; cell < level.width * level.height; cell++)
					{
						Assert.Equal(level.GetFromLayer(matrix.Key, matrix.type, cell % level.width, cell / level.width),
							clone.GetFromLayer(matrix.Key, matrix.type, cell % level.width, cell / level.width));
					}
				}
			}
			// Past the last live level of the index there is no level.
			Assert.Null(levels.GetLevelFromConfig("world0", 8));
		}

		[Fact]
		public void ALevelPastTheWorldsLastLeavesTheCurrentLevelAsItWas()
		{
			var levels = _app.GetInstance<ILevelDataProvider>();
			levels.SetCurrentLevel(8);
			Assert.Equal(("w0_01", 0), (levels.currentLevel.name, levels.currentLevelIndex));
		}
	}

	/// <summary>
	/// Keeping the player's progress: what HandleMatchEnd saves, written by the user data service as
	/// SaveUser does and read back as InitUser does, and old saves brought up by the user data migrations.
	/// </summary>
	public class UserDataTests : SceneServices
	{
		private UserDataService NewUserDataService()
		{
			StoragePaths.SecureStoragePath = _dir;
			var service = new UnityEngine.GameObject("Services").AddComponent<UserDataService>();
			// Start reads the storage path and lists the migrations.
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
			return service;
		}

		private User Migrate(string data, int formatVersion)
		{
			var sbsData = new SbsRichData(data, formatVersion);
			NewUserDataService().Migrate(sbsData);
			var user = new User();
			user.UpdateLocal(JSON.Deserialize(sbsData.Data));
			return user;
		}

		[Fact]
		public void AWonLevelIsSavedToTheSignedFileAndReadBack()
		{
			var app = HeadlessApp.Start(1);
			var user = (User)app.GetInstance<IUser>();
			app.GetInstance<HandleMatchEndSignal>().Dispatch(LastRoundStatistics.Result.Won, 3200);
			app.GetInstance<HandleMatchEndSignal>().Dispatch(LastRoundStatistics.Result.Won, 1600);
			user.progressMarkers.Add("FreeLivesClaimed");
			user.GetBoostData(BoostType.TileClear).amount = 3;
			user.collectionsData.AddUnlockedCard("card_1");
			user.AddCrashHistoryEntry(true);
			user.events.currentEventId = 4;

			var service = NewUserDataService();
			service.WriteToDisk(user.ExportLocal());
			var restored = new User();
			restored.UpdateLocal(service.LoadFromDisk());

			// The best score and stars of the level are kept, and progress moved to it.
			Assert.Equal((3200, 2), (restored.GetScore(0, 1), restored.GetStars(0, 1)));
			Assert.Equal(new Progress { world = 0, level = 1 }, restored.levelProgress);
			Assert.True(restored.progressMarkers.IsSet("FreeLivesClaimed"));
			Assert.Equal(JSON.Serialize(user.ExportLocal()), JSON.Serialize(restored.ExportLocal()));

			// A file changed outside the game does not load: InitUser then starts a new user.
			string file = Path.Combine(_dir, "userData.json");
			File.WriteAllText(file, File.ReadAllText(file).Replace("3200", "9999"));
			Assert.Null(service.LoadFromDisk());
		}

		[Fact]
		public void AFirstVersionSaveIsMigratedAndReadBack()
		{
			var user = Migrate("{\"levelScores\":[[1200,900,1500,800,700,2000],[400]],\"levelAttemptsHistory\":[1,2,0],"
				+ "\"companionChargeMultiplier\":1.5,\"currency\":42,\"lives\":3,\"progressMarkers\":[\"intro\"]}", 1);

			Assert.Equal((42, 3, 1.5f), (user.currency, user.lives, user.companionChargeMultiplier));
			Assert.Equal(400, user.GetScore(1, 0));
			// Progress is the last level scored; the old markers are the normal game's.
			Assert.Equal(new Progress { world = 1, level = 0 }, user.levelProgress);
			Assert.True(user.progressMarkers.IsSetInNormal("intro"));
			Assert.Equal(new[] { "planetexpress" }, user.unlockedArtGalleryCharacters);
		}

		[Fact]
		public void AFirstVersionSaveWithNoLevelScoredIsMigrated()
		{
			var user = Migrate("{\"levelScores\":[],\"progressMarkers\":[\"intro\"]}", 1);

			// No level played yet: progress stands before the first level.
			Assert.Equal(new Progress { world = 0, level = -1 }, user.levelProgress);
			Assert.True(user.progressMarkers.IsSetInNormal("intro"));
		}

		[Fact]
		public void AVersion4SaveKeepsItsCardsAndRewardBarExtension()
		{
			var user = Migrate("{\"levelScores\":[[1200]],\"collections\":{\"unlockedCards\":{\"card_1\":2},\"rewardBarExtension\":1}}", 4);

			Assert.Equal(2, user.collectionsData.GetCardCount("card_1"));
			Assert.True(user.collectionsData.hasRewardBarExtension);
		}

		[Fact]
		public void AVersion5SaveKeepsItsRunningEvent()
		{
			var user = Migrate("{\"levelScores\":[[1200]],\"events\":{\"currentEventId\":4,\"currentEventEnd\":2000000000,"
				+ "\"currentEventLastTimestamp\":1,\"lastEventId\":4}}", 5);

			Assert.Equal(4, user.events.currentEventId);
		}

		[Fact]
		public void AServerCopyWithNoAttemptsHistoryIsStillMerged()
		{
			var server = new User();
			server.SetScore(0, 0, 100);
			var data = server.ExportToNetwork();
			data.Remove("levelAttemptsHistory");
			var user = new User();
			user.SetScore(0, 0, 50);

			user.UpdateNetwork(data);
			Assert.Equal(new List<int> { 100 }, user.levelScores[0]);
		}
	}

	/// <summary>Lives: the refill on SlowUpdate and the life a lost level takes.</summary>
	public class LivesTests
	{
		private readonly IInjectionBinder _app = HeadlessApp.Start(0);
		private readonly IUser _user;
		private readonly ILives _lives;

		public LivesTests()
		{
			_user = _app.GetInstance<IUser>();
			_lives = _app.GetInstance<ILives>();
		}

		[Fact]
		public void LivesRefillOneIntervalAtATimeUpToTheMaximum()
		{
			int now = Time.EpochTime();
			int refill = _lives.livesRefillTimeSeconds;
			_user.lives = _lives.maxLives - 3;
			_user.nextLifeAt = now - refill - 1;

			_app.GetInstance<CheckToAddLivesSignal>().Dispatch();
			// Two lives came due; the time towards the third is kept.
			Assert.Equal(_lives.maxLives - 1, _user.lives);
			Assert.Equal(now + refill - 1, _user.nextLifeAt);

			_user.nextLifeAt = now - 10 * refill;
			_app.GetInstance<CheckToAddLivesSignal>().Dispatch();
			Assert.Equal(_lives.maxLives, _user.lives);
		}

		private void EndMatch(LastRoundStatistics.Result result, bool started)
		{
			_user.didStartLevel = started;
			_app.GetInstance<HandleMatchEndSignal>().Dispatch(result, result == LastRoundStatistics.Result.Won ? 1000 : -1);
		}

		[Fact]
		public void ALostStartedLevelTakesALifeUnlessLivesAreUnlimited()
		{
			_user.lives = _lives.maxLives;
			int before = Time.EpochTime();
			EndMatch(LastRoundStatistics.Result.Lost, true);
			// The refill clock starts with the first life lost.
			Assert.Equal(_lives.maxLives - 1, _user.lives);
			Assert.InRange(_user.nextLifeAt, before + _lives.livesRefillTimeSeconds, Time.EpochTime() + _lives.livesRefillTimeSeconds);
			Assert.False(_user.didStartLevel);

			EndMatch(LastRoundStatistics.Result.Won, true);
			EndMatch(LastRoundStatistics.Result.Quit, false);
			Assert.Equal(_lives.maxLives - 1, _user.lives);

			_user.unlimitedLivesEnd = Time.EpochTime() + 3600;
			EndMatch(LastRoundStatistics.Result.Lost, true);
			Assert.Equal(_lives.maxLives - 1, _user.lives);
		}
	}

	/// <summary>
	/// The companion level (world 0, level 8: a column burster that two swaps charge): the charged companion,
	/// selected as the companion button does, hits the tapped cell's column and the columns beside it.
	/// </summary>
	public class CompanionTests
	{
		[Fact]
		public void TheChargedColumnBursterHitsTheTappedColumnAndItsNeighbours()
		{
			HeadlessStart.Prepare();
			var player = new HeadlessPlayer(0, 7);
			Assert.True(player.RunUntilInput());
			var companion = player.game.GetInstance<ICompanion>();
			var board = player.game.GetInstance<IBoard>();
			var phases = player.game.GetInstance<IGamePhases>();
			Assert.Equal((CompanionState.Charging, 0f), (companion.state, companion.chargeLevel));
			// Each swap charges it by at least half (more with the swap's cascades).
			for (int swaps = 0; swaps < 2 && companion.state != CompanionState.Ready; swaps++)
			{
				Moves.Swap(player, Moves.AnyLegal(player));
				Assert.True(player.RunUntilInput());
				Assert.True(companion.chargeLevel >= 0.5f * (swaps + 1));
			}
			Assert.Equal(CompanionState.Ready, companion.state);

			// As CompanionMediator.OnActivate selects it: its targets are marked and the board waits for the tap.
			companion.previousState = companion.state;
			companion.state = CompanionState.Activated;
			var targets = new List<int>();
			player.game.GetInstance<GetCompanionTargetsSignal>().Dispatch(targets);
			player.game.GetInstance<MarkTargetsSignal>().Dispatch(targets);
			phases.Enter(PhaseType.ActivatingCompanion);
			// A cell of the middle column holding a gem.
			int tapped = board.allIndices.First(i => board.GetGridX(i) == 3 && board.GetGridY(i) > 0
				&& board.GetItemAt(LayerId.Items, i).GetComponent<ItemColor>(CId.ItemColor)?.id < ColorId.None);
			player.game.GetInstance<HandleTapInputSignal>().Dispatch(tapped);

			Assert.Equal(PhaseType.RenderCompanionActivation, phases.currentType);
			// The tapped column and the two beside it are hit (a special is triggered instead), nothing else.
			var hit = board.allIndices.Where(i => board.GetItemsAt(i).Any(e => e.HasComponent(CId.Damage) || e.HasComponent(CId.Triggered))).ToList();
			Assert.Contains(tapped, hit);
			Assert.Equal(new[] { 2, 3, 4 }, hit.Select(board.GetGridX).Distinct().Order());
			Assert.True(hit.Count > 3 * 4);
			Assert.Equal(1, player.game.GetInstance<ILastRoundStatistics>().companionUsed);
			// Spent, it charges again from the next input phase.
			Assert.Equal((CompanionState.None, 0f), (companion.state, companion.chargeLevel));
		}
	}
}
