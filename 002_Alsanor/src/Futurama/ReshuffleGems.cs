using System.Collections.Generic;

using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using Entitas;
using Alsanor.Utils;
using Object = UnityEngine.Object;
using UnityExtensions;

namespace Alsanor.Futurama {

	/// <summary>
	/// Reshuffles when no moves remain: forces one match of 4, then redistributes the other colours
	/// with no combos.
	/// </summary>
	public class ReshuffleGems : Command {
		public ReshuffleGems () {}

		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public DistributeColorsSignal distributeColors { get; set; }
		[Inject]
		public AnimateReshuffleSignal animateReshuffle { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public IDistributeColorContraints dcConstraints { get; set; }
		[Inject]
		public CreateMatchSignal createMatch { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		private IDictionary<ColorId, int> _colorCount { get; set; }

		public override void Execute () {
			Log.Info("RESHUFFLE");

			List<Entity> items = new List<Entity>(board.FindItemsWithComponent(LayerId.Items, CId.Reshuffleable));

			// ignore items with swap blocking component
			List<Entity> randomColorItems = new List<Entity>();
			List<Entity> fixedColorItems = new List<Entity>();

			// Iterates backwards so RemoveAt keeps the remaining indices valid.
			for (int i = items.Count - 1; i >= 0 ; i--) {
				Entity item = items[i];
				int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				if (!board.HasComponentAt(index, CId.SwapBlocking)) {
					// Zombie and uncoloured items keep their colour and only change position.
					if (item.HasComponent(CId.ItemColor) && item.GetComponent<ItemColor>(CId.ItemColor).id != ColorId.Zombie) {
						randomColorItems.Add(item);
					} else {
						fixedColorItems.Add(item);
					}
				} else {
					items.RemoveAt(i);
				}
			}

			_colorCount = CountColors(randomColorItems);
			
			//null the colors of randomColorItems (fixed colored items stay untouched)
			foreach (var item in randomColorItems) {
				item.GetComponent<ItemColor>(CId.ItemColor).id = ColorId.None;
			}

			//Create a match (4 same colors in a row)
			List<ColorId> colors = ChooseColors(_colorCount);
			var indices = new List<int>();
			foreach (var item in randomColorItems) {
				indices.Add(item.GetComponent<BoardPosition>(CId.BoardPosition).index);
			}
			ReturnValue<List<int>> matchIndicesReturn = new ReturnValue<List<int>>();
			createMatch.Dispatch(matchIndicesReturn, indices, colors, 4);
			var matchIndices = matchIndicesReturn.value;

			// colorItems that could not be involved in a match get distributed later
			// this also reduces the color count accordingly
			List<Entity> leftOvers = new List<Entity>();
			for (var i = randomColorItems.Count - 1; i >= 0; i--) {
				var item = randomColorItems[i];
				var index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				if (!matchIndices.Contains(index)) {
					leftOvers.Add(item);
				} else {
					// Colours used by the match are removed from the pool the leftovers draw from.
					_colorCount[item.GetComponent<ItemColor>(CId.ItemColor).id]--;
				}
			}

			// swap fixed colored items to a random position
			foreach (var item in fixedColorItems) {
				// Random() may pick the same target for several fixed items.
				if (leftOvers.Count > 0) {
					SwapPosition(item, leftOvers.Random());
				}
			}

			// distribute the remaining colors, requiring a match if none was created
			bool matchCreated = matchIndices.Count > 0;
			DistributeColorsToLeftOvers(matchCreated, leftOvers);

			animateReshuffle.Dispatch(items);
            lastRoundStatistics.amountReshuffles++;
		}

		private Dictionary<ColorId,int> CountColors(List<Entity> items) {
			Dictionary<ColorId, int> colorCount = new Dictionary<ColorId, int>();
			foreach(var item in items) {
				var colorId = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if (colorCount.ContainsKey(colorId)) {
					colorCount[colorId]++;
				} else {
					colorCount.Add(colorId, 1);
				}
			}
			return colorCount;
		}

		/// <summary>
		/// Picks colours present at least 4 times; otherwise the most common one, with its count
		/// raised to 4.
		/// </summary>
		private List<ColorId> ChooseColors(IDictionary<ColorId, int> colorCount){
			List<ColorId> eligibleColorIds = new List<ColorId>();
			foreach(var entry in colorCount) {
				if (entry.Value >= 4) {
					eligibleColorIds.Add(entry.Key);
				}
			}
			// If no color is found, that is present at least 4 times
			// we will pick the color that is present most and fill up the rest
			if (eligibleColorIds.Count == 0) {
				// pickout color id that is present most
				int count = -1;
				ColorId chosenColorId = ColorId.Color0;
				foreach(var entry in colorCount) {
					if (entry.Value > count) {
						count = entry.Value;
						chosenColorId = entry.Key;
					}
				}

				// set colorcount for sorting accordingly
				colorCount[chosenColorId] = 4;

				// return the chosen colorid
				return new List<ColorId> { chosenColorId};
			}
			return eligibleColorIds;
		}

		private void SwapPosition(Entity origin, Entity target){
			var positionOrigin = origin.GetComponent<BoardPosition>(CId.BoardPosition);
			var positionTarget = target.GetComponent<BoardPosition>(CId.BoardPosition);

			//grab current position
			int cur = positionOrigin.index;

			// The board write for origin comes first; target is then written to the freed old
			// index.
			positionOrigin.index = positionTarget.index;
			board.SetItemAt(positionOrigin.layerId, origin, positionOrigin.index);

			positionTarget.index = cur;
			board.SetItemAt(positionTarget.layerId, target, positionTarget.index);
		}

		private void DistributeColorsToLeftOvers(bool matchCreated, List<Entity> randomColorItems){
			List<DistributeColorConstraints.Constraint> constrains = new List<DistributeColorConstraints.Constraint>{new DistributeColorConstraints.Constraint(dcConstraints.NoCombo)};

			if (!matchCreated) {
				constrains.Add (new DistributeColorConstraints.Constraint (dcConstraints.SingleMatch));
			}
			var solvedItems = new ReturnValue<bool> ();
			distributeColors.Dispatch (solvedItems, new DistributeColors.ValueObject{ variables = randomColorItems, constrains = constrains, globalDomain = new Dictionary<ColorId, int>(_colorCount), useACSprobabilities = false, timeLimit = settings.smartRefill.initColorsTimeLimitMS });
		}

	}
}
