/*
 * Runs the last-hurrah placing step. Execute sets the score multiplier, switches the round to
 * LastHurrah mode and enters the render phase. It then spends each leftover move on a randomly
 * chosen swappable normal gem, removing and dissolving it and spawning a bomb, double bomb or
 * bullet star into its cell. Spawn delays accumulate so the placements play one after another.
 * After the loop the score system runs once and score texts are requested.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class LastHurrahHandleItemPlacing : Command
	{
		[Inject] public IItemHelper itemHelper { get; set; }
		[Inject] public IRound round { get; set; }
		[Inject] public RemoveAndScoreItemSignal removeAndScoreItem { get; set; }
		[Inject] public AnimateDissolveItemSignal dissolveItem { get; set; }
		[Inject] public IBoard board { get; set; }
		[Inject] public IItemFactory itemFactory { get; set; }
		[Inject] public MoveItemToSignal moveItemTo { get; set; }
		[Inject] public IGamePhases phases { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public UpdateMovesUISignal updateMovesUI { get; set; }
		[Inject] public AddScoreTextsSignal addScoreTexts { get; set; }
		[Inject] public ScoreItemSystem scoreItemSystem { get; set; }
		[Inject] public IScore score { get; set; }
		[Inject] public DelayedExecutionSignal delayedExecution { get; set; }
		[Inject] public IScreenOrientationService screenOrientationService { get; set; }
        [Inject] public IEvents events { get; set; }
		/// <summary>
		/// Bomb fills two of the four entries; InitRandomItem treats any entry other than
		/// DoubleBomb or BulletStar as a bomb.
		/// </summary>
		ItemTypeId[] _placableItems = {
											ItemTypeId.Bomb,
											ItemTypeId.Bomb,
											ItemTypeId.DoubleBomb,
											ItemTypeId.BulletStar
										};

		public override void Execute()
		{
            // Resolve multiplier to use from EventManager or its current event
            float multiplierToUse = events.currentEventType != EventTypeId.HurrahMoreScore ?
                settings.lastHurrahPlacingScoreMultiplier
                : events.currentEvent.options.As<EventOptionsHurrahMoreScore>().multiplier;

			score.SetMultiplier(multiplierToUse);
			round.gameMode = GameMode.LastHurrah;
			phases.Enter(PhaseType.LastHurrahRenderItemPlacing);

			float delay = 0f;
			// Counts the moves consumed here, and the loop adds it to round.moves; for example,
			// moves 12 with maxMoves 15 gives three passes.
			round.lastHurrahMovesPlaced = 0;
			// continue to score gems as long as we have moves
			while (round.moves + round.lastHurrahMovesPlaced < round.maxMoves) {
				// Incremented before any gem is sought, so a pass that finds no swappable gem
				// still uses up its move and the loop always ends.
				round.lastHurrahMovesPlaced++;
				updateMovesUI.Dispatch(delay);
				List<Entity> candidates = itemHelper.GetItems(ItemTypeId.Normal);
				candidates.Shuffle();
				Entity item = null;
				int index = -1;
				// Pops shuffled candidates until one sits at a swappable index; if none does, item
				// stays null and this pass places nothing.
				while (candidates.Count > 0 && item == null) {
					item = candidates.Pop();
					index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
					if (!itemHelper.IsSwappable(index)) {
						item = null;
						index = -1;
					}
				}

				//new candidate found! spawn replacement item (bomb/rainbowbomb/start) and remove normal gem
				if (item != null) {
					float spawnDuration = CalculateSpawnDuration();
					// Spawn duration shrinks as more moves are placed, and once it drops below 0.1
					// it is raised to 0.25.
					if (spawnDuration < 0.1f){
						spawnDuration = 0.25f;
					}
					RemoveNormalGem(item, delay, spawnDuration);
                    SpawnItem(index, delay, spawnDuration);

					// The next placement starts after this one's spawn time, which chains the
					// animations one after another.
					delay += spawnDuration;
				}
			}
            scoreItemSystem.Execute();

            addScoreTexts.Dispatch();
		}

		/// <summary>
		/// With a spawn animation duration of 0.5 the base is 0.4. A placed count of 1 gives 0.5 -
		/// 0.4*1/4 = 0.4, and a count of 2 gives 0.5 - 0.4*2.46/4, about 0.25. A count of 4 (4^1.3
		/// is about 6.06) goes negative, which Execute raises to 0.25.
		/// </summary>
		private float CalculateSpawnDuration()
		{
			float spawnDuration = settings.view.lastHurrahSpawnAnimationDuration - 0.1f;
			spawnDuration = Math.Max(0, spawnDuration);

			float maxMovesShift = round.lastHurrahMovesPlaced <= 0 ? 1 : (float)Math.Pow(round.lastHurrahMovesPlaced, 1.3f);

			return settings.view.lastHurrahSpawnAnimationDuration
					- ((spawnDuration * maxMovesShift) / 4);
		}

		private void RemoveNormalGem(Entity gem, float delay, float spawnDuration)
		{
			// The gem's events are timed to delay + spawnDuration, the same base delay SpawnItem
			// gives the new item in this cell.
			Delay baseDelay = gem.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			baseDelay.delay = delay + spawnDuration;
			ItemEvents evts = gem.EnsureComponent<ItemEvents>(CId.ItemEvents);
			evts.events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrah });
			removeAndScoreItem.Dispatch(gem, new RemoveAndScoreItem.Options { removeView = false, spawnItem = false });
			dissolveItem.Dispatch(gem);
		}

		private void SpawnItem(int index, float delay, float spawnDuration)
		{
			// Takes whatever entity the Items layer holds at the index and strips all its
			// components before reinitializing it.
			Entity item = board.GetItemAt(LayerId.Items, index);
			item.RemoveAllComponents();
			InitRandomItem(item);

			// item events
			ItemEvents evts = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			evts.events.Add(new ItemEvents.Event { id = ItemEventId.LastHurrahPlacing });

			item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay).delay = delay + spawnDuration;

			// move item to its target index
			var moveData = new MoveItemData {
				duration = spawnDuration,
				item = item,
				targetIndex = index,
				shouldBounce = true,
				delay = delay
			};
			moveItemTo.Dispatch(moveData);

			// In both landscape orientations, the move's start position is overwritten after
			// dispatch with fixed screen coordinates taken from the board.
			if (item.HasComponent(CId.Moving)) {
				if (screenOrientationService.currentOrientation == UnityEngine.ScreenOrientation.LandscapeLeft
					|| screenOrientationService.currentOrientation == UnityEngine.ScreenOrientation.LandscapeRight) {
					Moving m = item.GetComponent<Moving>(CId.Moving);
					m.startX = board.GetScreenX(-4.0f);
					m.startY = board.GetScreenY(2, -4.0f);
				}
			}
		}

		private void InitRandomItem(Entity item)
		{
			// The new item is initialized at grid cell (0, -2) and then moved to its real index by
			// the MoveItemTo dispatch in SpawnItem.
			int index = board.GetIndex(0, -2);
			ItemTypeId itemType = _placableItems.Random();
			switch (itemType) {
				case ItemTypeId.DoubleBomb:
					itemFactory.InitDoubleBomb(item, index);
					item.GetComponent<Exploding>(CId.Exploding).amount = 1;
					break;
				case ItemTypeId.BulletStar:
					itemFactory.InitBulletStar(item, index);
					break;
                default:
				    itemFactory.InitBomb(item, index);
				    item.GetComponent<Exploding>(CId.Exploding).amount = 1;
				    break;
			}

			// sound especially for the spawn
			PlaySound playSound = item.AddComponent<PlaySound>(CId.PlaySound);
			playSound.audioId = round.lastHurrahMovesPlaced == 0 ?
				AudioId.LastHurrah :
				AudioId.LastHurrahSpawn;

			// ToBeScored component
			item.AddComponent<ToBeScored>(CId.ToBeScored);
		}
	}
}
