using System;
using System.Collections.Generic;
using Alsanor.Utils;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Refills one emptied cell: a tutorial step's fixed refill colour for this column wins,
	/// otherwise a weighted random pick from the level spawn rules.
	/// </summary>
	public class RefillGem : Command
	{
		private List<ItemTypeId> droppableItemTypes = new List<ItemTypeId> { ItemTypeId.Drop1, ItemTypeId.Drop2, ItemTypeId.Drop3 };

		public RefillGem()
		{
		}

		[Inject]
		public Entity item { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IItemCounter itemCounter { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IChests chests { get; set; }


		public override void Execute()
		{
			// Determines the x coordinate from given index
			int idx = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			int x = board.GetGridX(idx);

			// Handle refill for tutorial level
			TutorialStep step = tutorial.GetCurrentStep();
			// Looked up before the tutorial branch because it also limits what the random pick
			// below may return.
			bool canSpawnDroppables = board.HasComponentAt(idx, CId.DroppableSpawning); //dont spawn droppables above a certain point
			if (step != null)
			{
				//step has refill colors defined - use them for refilling
				string refillColor = step.GetRefillColor(x);
				if (refillColor != null)
				{
					// The tutorial data stores only the suffix, so "Color" is prefixed to form the
					// colour id name.
					ColorId colorId = colors.GetColorId("Color" + refillColor);
					itemFactory.InitNormalGem(item, idx, colorId);
					item.AddComponent(CId.TutorialColor);
					item.AddComponent(CId.Refilled);
					// Returns early so the random pick never overrides a tutorial colour.
					return;
				}
			}

			string randomItemString = GetRandomRefillType(canSpawnDroppables);
			// Spawn keys may carry a value after an underscore, e.g. "Dirt_2" gives type "Dirt"
			// and value "2"; with no underscore the value defaults to "0".
			string[] randomItemTypeWithValue = randomItemString.Split('_');
			string itemType = randomItemTypeWithValue[0];
			string itemValue = randomItemTypeWithValue.Length > 1 ? randomItemTypeWithValue[1] : "0";
			
			if (itemType == ItemTypeId.Dirt.ToString())
			{
				var dirtStrength = Convert.ToInt32(itemValue);
				itemFactory.InitDirtGem(item, idx, false, dirtStrength);
			}
			else if (itemType == ItemTypeId.CannonGem.ToString())
			{
				// The cannon gets a random value below 6 from the seeded generator.
				itemFactory.InitCannonGem(item, idx, ColorId.Random, SeededRandom.NextInt(6));

			}
			else if (itemType == ItemTypeId.Key.ToString())
			{
				// For keys the value is the integer form of the chest colour.
				itemFactory.InitKeyItem(item, idx, (ColorId)int.Parse(itemValue));

			}
			else if (itemType == ItemTypeId.Question.ToString())
			{
				itemFactory.InitQuestionGem(item, idx, ColorId.Random);
			}
			//Droppables
			else if (itemType == ItemTypeId.Drop1.ToString())
			{
				itemFactory.InitDroppingItem(item, idx, ItemTypeId.Drop1);
			}
			else if (itemType == ItemTypeId.Drop2.ToString())
			{
				itemFactory.InitDroppingItem(item, idx, ItemTypeId.Drop2);
			}
			else if (itemType == ItemTypeId.Drop3.ToString())
			{
				itemFactory.InitDroppingItem(item, idx, ItemTypeId.Drop3);
			}
			else if (itemType == ItemTypeId.AttackDrone.ToString())
			{
				itemFactory.InitAttackDrone(item, idx);
			}
			else if (itemType == ItemTypeId.ZombieDrone.ToString())
			{
				itemFactory.InitZombieDrone(item, idx, ColorId.Random);
			}
			else if (itemType == ItemTypeId.BombDrone.ToString())
			{
				itemFactory.InitBombDrone(item, idx, ColorId.Random);
			}
			else if (itemType == ItemTypeId.CamouflageKey.ToString())
			{
				itemFactory.InitCamouflageKeyItem(item, idx);
			}
			else
			{
				// Any unmatched type, including the colour names added by
				// FillUpSpawnchancesWithColors, becomes a normal gem of random colour.
				itemFactory.InitNormalGem(item, idx, ColorId.Random);
			}

			//mark the item as refilled
			item.AddComponent(CId.Refilled);
		}

		//returns a random item type (string) from level.itemSpawnPercentages and round.colorSpawnPercentages (json data)
		private string GetRandomRefillType(bool canSpawnDroppables)
		{
			// Builds a chance table from the level rules; an item still below its minimum count
			// takes the whole table so it spawns for sure.
			int chestColorId = 0;
			Dictionary<string, int> spawnChances = new Dictionary<string, int>();
			int spawnChanceSum = 0;

			foreach (KeyValuePair<string, int> itemSpawnProbability in level.itemSpawnPercentages) {
				string[] itemTypeWithValue = itemSpawnProbability.Key.Split('_');
				// Enum.Parse throws if the level data holds an unknown type name.
				ItemTypeId itemType = (ItemTypeId)Enum.Parse(typeof(ItemTypeId), itemTypeWithValue[0]);
				if (!canSpawnDroppables && droppableItemTypes.Contains (itemType)) {
					continue;
				}
				if (itemType == ItemTypeId.Climber)
					continue;

				int minAmountToSpawn = 0;
				int maxAmountToSpawn = 0;
				// getting values from dict with key that is only ment for dirt, because the stength is tiedin, with the key
				//but all dirt shares one amount collected
				string itemName = itemType == ItemTypeId.Dirt ? ItemTypeId.Dirt.ToString() : itemSpawnProbability.Key;
				var key = itemSpawnProbability.Key;

				// TryGetValue leaves 0 when no limit is set, so a missing max counts as already
				// reached.
				level.itemMinSpawnAmount.TryGetValue(itemName, out minAmountToSpawn);
				level.itemMaxSpawnAmount.TryGetValue(itemName, out maxAmountToSpawn);
				int amountInGrid = itemCounter[itemName];

				//if a Droppable has to be ensured, spawn at least one
				if (droppableItemTypes.Contains (itemType) && ShouldEnsureDroppable(itemType)) {
					minAmountToSpawn = 1; 
				}
				// Once collected plus on-board droppables meet the objective, none of that type
				// spawns any more.
				if (droppableItemTypes.Contains(itemType) &&
					objectives.typeWinningConditions.ContainsKey(itemType) &&
					objectives.typeWinningConditions[itemType] <= roundStats.GetAmountCollected(itemType) + itemCounter[itemType.ToString()])
				{
					//stop spawning when enough are collected
					minAmountToSpawn = maxAmountToSpawn = 0;
				}

				// Camouflage keys only spawn while a camouflage chest is on the board.
				if(itemType == ItemTypeId.CamouflageKey && !chests.chestHitpointsOnTheBoard.ContainsKey(ColorId.Camouflage)){
					minAmountToSpawn = maxAmountToSpawn = 0;
				}

				if (itemType == ItemTypeId.Key)
				{
					CalculateConstraintsForKeys(ref minAmountToSpawn, ref maxAmountToSpawn, ref amountInGrid, out chestColorId);
					// The key name is rebuilt with the chosen chest colour, e.g. "Key_3".
					key = string.Format("{0}_{1}", ItemTypeId.Key, chestColorId);
				}
				// check wether min amount of item still needs to be spawned
				if (minAmountToSpawn > 0 && amountInGrid < minAmountToSpawn) {
					// A forced spawn replaces all chances gathered so far and stops the loop, so
					// earlier entries in the level order lose out.
					spawnChances.Clear ();
					//only normal gems have a standard spawn chance of 100 - all others need to take the percentages into account
					if (itemType == ItemTypeId.Dirt) {
						spawnChances = GetNormalizedDirtChances ();
						spawnChanceSum = 100;
					} else {
						// A sum of 100 keeps colours from being added to a forced pick.
						spawnChances [key] = 100;
						spawnChanceSum = 100;
					}
					break;
				} else {
					// get chance from item configuration
					int chance = itemSpawnProbability.Value;
					if (maxAmountToSpawn <= amountInGrid) {
						// if max amount was already reached, use a chance of 0
						chance = 0;
					}
					spawnChances [key] = chance;
					spawnChanceSum += chance;
				}
			}

			// if the sum is smaller than 100, fill up with colors
			if (spawnChanceSum < 100) {
				// Colours share whatever chance is left below 100, so a sum of 100 or more spawns
				// no plain colours.
				FillUpSpawnchancesWithColors(spawnChances, spawnChanceSum);
			}
			// return the entity to spawn
			return round.GetRandomItem(spawnChances);
		}

		/// <summary>
		/// Splits the leftover chance among colours by their relative weights; integer division
		/// rounds down, e.g. weights 1, 1, 1 with 40 left give 13 each.
		/// </summary>
		private void FillUpSpawnchancesWithColors(Dictionary<string,int> dict, int spawnChanceSum) {
			//how much probability does it have to fill up to 100
			int sum = 0;
			foreach (KeyValuePair<ColorId,int> colorSpawnProbability in round.colorSpawnPercentages) {
				sum += colorSpawnProbability.Value;
			}
			foreach (KeyValuePair<ColorId,int> colorSpawnProbability in round.colorSpawnPercentages) {
				// Divides by zero if every colour weight is 0.
				dict[colorSpawnProbability.Key.ToString()] = colorSpawnProbability.Value * (100-spawnChanceSum) / sum;
			}
		}

		//Dirt must be subtracted with it's Enum Value with strength
		//But only those items get counted that share the same amount collected as the key - so normal Gems
		//By normal gems I mean all item types uninfluenced by random spawn
		private Dictionary<string,int> GetNormalizedDirtChances() {
			Dictionary<string, int> normalizedChances = new Dictionary<string, int>();
            var summedChances = 0;

			foreach (var kv in level.itemSpawnPercentages) {
				string[] itemTypeWithValue = kv.Key.Split('_');
				ItemTypeId itemTypeId = (ItemTypeId)Enum.Parse(typeof(ItemTypeId), itemTypeWithValue[0]);
				if (itemTypeId == ItemTypeId.Dirt) {
					normalizedChances[kv.Key] = kv.Value;
					summedChances += kv.Value;
				}
			}
			if (summedChances != 100) {
				var normalizationKeys = new List<string> (normalizedChances.Keys);
				foreach (var key in normalizationKeys) {
					normalizedChances [key] = Convert.ToInt32 ((float)normalizedChances [key] / (float)summedChances * 100f);
				}
			}
			return normalizedChances;
		}


		//tell in which situation this Droppable should be ensured to spawn
		private bool ShouldEnsureDroppable(ItemTypeId selectedDropType)
		{
			var totalMinValue = 0;
            var totalItemCounter = 0;
			var isValidForSpawn = false;

			foreach (var type in this.droppableItemTypes){
				var singleTypeMinValue = 0;
				level.itemMinSpawnAmount.TryGetValue(type.ToString(), out singleTypeMinValue);
				totalMinValue += singleTypeMinValue;
				totalItemCounter += itemCounter[type.ToString()];
				if (objectives.typeWinningConditions.ContainsKey(type) && type == selectedDropType) {
					isValidForSpawn = (objectives.typeWinningConditions[type] > roundStats.GetAmountCollected(type) + itemCounter[type.ToString()]);
				}
			}

			return (totalMinValue + totalItemCounter) == 0 && isValidForSpawn != false && !objectives.allObjectivesFullfilled;
		}

		/// <summary>
		/// Sets min and max keys to spawn and picks a chest colour that still needs keys; both
		/// become 0 when no chest needs one.
		/// </summary>
		private void CalculateConstraintsForKeys(ref int min, ref int max, ref int count, out int colorIndex) {
			List<ColorId> chestsNeedingKeys = new List<ColorId>();
            var keysBeingUnlockedThisMove = 0;

			// Check which colors are required to unlock a chest on the board
			colorIndex = 0;
			foreach (KeyValuePair<ColorId, int> chestHitpointData in chests.chestHitpointsOnTheBoard)
			{
				ColorId color = chestHitpointData.Key;
				int amountChests = chestHitpointData.Value;

				if (color == ColorId.Camouflage) continue;// skip camouflage key

				// Check how many keys of this type are being collected this move
				int amountKeys = 0;
				// Counts staged keys per colour, keyed as e.g. "Key_2".
				itemCounter.itemCounts.TryGetValue(ItemTypeId.Key + "_" + ((int)color).ToString(), out amountKeys);

				// Is enough rather than exact amount collected so add
				// color to req colors if not enough staged
				if (amountChests - amountKeys > 0)
				{
					chestsNeedingKeys.Add(color);
				}

				count += amountKeys;

				// Lock specific keys aren't part of the unlock chest amount
				// so they are calculated here
				if (chests.lockedKeys.ContainsKey(color))
				{
					keysBeingUnlockedThisMove += chests.lockedKeys[color];
				}
			}

			int amountNeededToUnlock = 0;
			foreach (var hitpoint in chests.chestHitpointsOnTheBoard.Values)
			{
				amountNeededToUnlock += hitpoint;
			}

			// Should we spawn a key of color colorIndex, if there is at least one chest waiting on a key
			if (chestsNeedingKeys.Count > 0)
			{
				// if keys on the board are not enough key is needed
				if (count - keysBeingUnlockedThisMove <= 0)
				{
					min = 1;
				}
				// Both limits are capped at the total chest hitpoints on the board.
				min = Math.Min(min + keysBeingUnlockedThisMove, amountNeededToUnlock);
				max = Math.Min(max + keysBeingUnlockedThisMove, amountNeededToUnlock);
				colorIndex = (int)(chestsNeedingKeys.Random());
			}
			else { // if there is no chest on the board, the minimum and maximum amount of keys to spawn are reset to 0
				min = max = 0;
			}
		}
	}
}
