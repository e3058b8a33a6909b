/*
 * Gives real colors to the items a level places with a random color. It first seeds adaptive color
 * spawning with cluster counts from the starting board, then gives random keys a chest color. It
 * then collects the other random-color items, counts the unique moves already possible, and seeds
 * new matches among the swappable ones. The distribute-colors signal colors the rest under a
 * no-combo constraint, and adds a single-match constraint when no match was seeded.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using Alsanor.Utils;
using Entitas;

namespace Alsanor.Futurama
{
	public class InitRandomColors : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public FindGemClustersSignal findGemClusters { get; set; }

		[Inject]
		public AdjustColorSpawningPercentagesSignal adjustColorSpawningPercentages { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public DistributeColorsSignal distributeColors { get; set; }

		[Inject]
		public IAdaptiveColorSpawning adaptiveColorSpawning { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IDistributeColorContraints dcConstraints { get; set; }

		[Inject]
		public CreateMatchSignal createMatch { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set; }

		[Inject]
		public IChests chests { get; set; }

		[Inject]
		public IItemCounter itemCounter { get; set; }

		public override void Execute()
		{
			InitAdaptiveColorSpawning();

			InitRandomColorsOfKeyItems();

			// Keys are left out here because they already received a color above.
			List<Entity> randomColorItems = FindRandomColorItems();

			var possibleMoves = new List<PossibleMove>();
			// Counts the moves already on the board before coloring; duplicates are filtered so
			// one move found twice counts once.
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			possibleMoves = findPossibleMoves.FilterUniquePossibleMoves(possibleMoves);

			int matchCount = CreateMatches(randomColorItems, possibleMoves.Count);

			if (randomColorItems.Count > 0)
			{
				var constraints = new List<DistributeColorConstraints.Constraint> { new DistributeColorConstraints.Constraint(dcConstraints.NoCombo) };
				// With no match seeded, SingleMatch asks the distribution itself to produce one.
				if (matchCount == 0)
				{
					Log.Info("Add SingleMatch constraint to color distribution.");
					constraints.Add(new DistributeColorConstraints.Constraint(dcConstraints.SingleMatch));
				}
				// The distributor reports success through returnValue.value.
				var returnValue = new ReturnValue<bool>();
				distributeColors.Dispatch(returnValue, new DistributeColors.ValueObject {
					variables = randomColorItems,
					constrains = constraints,
					globalDomain = null,
					useACSprobabilities = true,
					timeLimit = settings.smartRefill.initColorsTimeLimitMS
				});

				// Failure is logged as an error only when more than three random items remain;
				// with three or fewer it is not reported.
				if (!returnValue.value && randomColorItems.Count > 3)
				{
					Log.Info("INIT GAME : AMOUNT RANDOM COLOR ITEMS = " + randomColorItems.Count);
					Log.Error("INIT GAME : COULD NOT CREATE MOVE ON LEVEL START [" + level.name + "]");
				}
			}
		}

		private void InitRandomColorsOfKeyItems()
		{
			var keyItems = board.FindItemsWithComponent(LayerId.Items, CId.Unlocking);
			foreach (var keyItem in keyItems)
			{
				ItemColor itemColor = keyItem.GetComponent<ItemColor>(CId.ItemColor);
				// Only keys still marked random get a color, drawn from the chests' hitpoint map.
				// The item counter entry then moves from the random key to the chosen color.
				if (itemColor.id == ColorId.Random)
				{
					itemColor.id = chests.chestHitpointsOnTheBoard.RandomKey();
					itemCounter.RemoveItem(string.Format("{0}_{1}", ItemTypeId.Key, (int) ColorId.Random));
					itemCounter.AddItem(string.Format("{0}_{1}", ItemTypeId.Key, (int) itemColor.id));
				}
			}
		}

		private void InitAdaptiveColorSpawning()
		{
			// Init Adaptive colored spawning so it can identify clusters of colored items in its execution.
			// Count cluster of colored items in the initial level at gameboot .. because why not?
			var gemClusters = new List<GemCluster>();
			findGemClusters.Dispatch(gemClusters,
				FindGemClusters.Options.UseAllHitableItems | 
				FindGemClusters.Options.UseDroppables | 
				FindGemClusters.Options.UseCreatorFields); // consider
																																												 // even all
																																												 // items,
																																												 // incl
																																												 // Stones
																																												 // etc
			adaptiveColorSpawning.connectionsAll = adaptiveColorSpawning.GetMaxConnections(gemClusters, false);

			// The list is reused, so it is cleared before the second search.
			gemClusters.Clear();
			findGemClusters.Dispatch(gemClusters, FindGemClusters.Options.IgnoreEmpties); // only empty
																																										// field
																																										// count
																																										// now
			adaptiveColorSpawning.connectionsStart = adaptiveColorSpawning.GetMaxConnections(gemClusters, true);

			// Dispatched only after both connection counts are set.
			adjustColorSpawningPercentages.Dispatch();

		}

		private List<Entity> FindRandomColorItems()
		{
			List<Entity> randomColorItems = new List<Entity>();
			var gems = board.FindItemsWithComponent(LayerId.Items, CId.ItemColor);
			foreach (var item in gems)
			{
				var id = item.GetComponent<ItemColor>(CId.ItemColor).id;

				// Items with Unlocking are excluded, since InitRandomColorsOfKeyItems colors them
				// separately.
				if (id == ColorId.Random && !item.HasComponent(CId.Unlocking))
				{
					randomColorItems.Add(item);
				}
			}
			return randomColorItems;
		}

		private int CreateMatches(List<Entity> randomColorItems, int currentMoveCount)
		{
			int matchCreatedCount = 0;

			List<int> possibleToSwapIndices = new List<int>();

			foreach (var item in randomColorItems)
			{
				int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

				// Only swappable cells can take part in a seeded match.
				if (itemHelper.IsSwappable(index))
				{
					possibleToSwapIndices.Add(index);
				}

			}

			// One move is wanted per 12 swappable random items, rounded up. For example, 25 items
			// give 3 moves, and with 1 move already on the board, 2 more are needed.
			var movesCount = Mathf.CeilToInt(possibleToSwapIndices.Count / 12f);
			var needed = movesCount - currentMoveCount;

			var dictDuplicated = new Dictionary<ColorId, int>(round.colorSpawnPercentages);

			// This is capped by the number of colors; a need of zero or less runs no iterations.
			int amountOfColors = Mathf.Min(dictDuplicated.Count, needed);

			for (int i = 0; i < amountOfColors; i++)
			{
				// Each color is drawn once and then removed, so the seeded matches use different
				// colors.
				var colorId = round.GetRandomItem(dictDuplicated, ColorId.None, false);
				dictDuplicated.Remove(colorId);
				ReturnValue<List<int>> returnValue = new ReturnValue<List<int>>();
				createMatch.Dispatch(returnValue, possibleToSwapIndices, new List<ColorId>() { colorId }, 4);
				List<int> matchIndices = returnValue.value;
				if (matchIndices.Count > 0)
				{
					matchCreatedCount++;
				}
				// Matched cells now have their color, so they leave both the candidate list and
				// the items passed to the distribution.
				foreach (var matchIndex in matchIndices)
				{
					possibleToSwapIndices.Remove(matchIndex);
					var matchedItem = board.GetItemAt(LayerId.Items, matchIndex);
					randomColorItems.Remove(matchedItem);
				}

			}

			Log.Debug(string.Format("CREATED {0} OF {1} MATCHES/{2} COLORS!", matchCreatedCount, needed, amountOfColors));
			return matchCreatedCount;
		}
	}
}
