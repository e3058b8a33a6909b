/*
 * Simulates items falling into empty cells, one cell per step, and records each item's motion as
 * timed MovePath steps for later rendering. Execute repeats steps until a step moves nothing or
 * MAX_ITERATIONS is reached. Within a step, LoopOverItems repeats portal beaming, falling and
 * super-gem merging until a pass moves no new item, and _movedItems keeps any item from moving
 * twice in one step. MoveItems swaps the moving item with an Empty entity in the Items layer, so
 * the cell it vacates is filled on a later pass; converter windows can replace items along the
 * way, and spawning fields dispatch refillGem. Afterwards, idle path tails are trimmed and newly
 * refilled random-colored items get colors through the color distribution signal. Control then
 * passes to the render refill phase, or straight to combo detection when nothing moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama {
	public class HandleRefilling : Command {
		/// <summary>
		/// Upper bound both on steps in Execute and on passes within one step in LoopOverItems, so
		/// a board that keeps producing moves cannot loop forever.
		/// </summary>
		private const int MAX_ITERATIONS = 8192;
		/// <summary>
		/// Scales the per-item start delay in AddStep: an item whose column rank in the current
		/// step is n waits min(3, n) × moveDuration × 0.3.
		/// </summary>
		private const float DELAY_FACTOR = 0.3f;
		/// <summary>
		/// Indexed by a cell's last used direction. PrioritizeDirectionList follows it from that
		/// value until it lands on a direction present in the candidate list, so repeated fills of
		/// a cell rotate among its upward neighbors.
		/// </summary>
		private static readonly int[] NEXT_NORDIC_DIRECTION_LOOKUP = new[] { BoardNeighbors.NORTH_EAST, BoardNeighbors.NORTH_WEST, BoardNeighbors.NONE, BoardNeighbors.NONE, BoardNeighbors.NONE, BoardNeighbors.NORTH };
		/// <summary>
		/// Per board column, how many items have started moving in the current step; zeroed each
		/// step and read by MoveItems to stagger start delays.
		/// </summary>
		private int[] fallingItemsCountInColumn;
		/// <summary>
		/// Last successful pull direction for each cell, written by TryToMove; allocated only when
		/// null, so it carries over if this instance executes again.
		/// </summary>
		private int[] _lastUsedDirectionIndexForIndex;
		/// <summary>
		/// Cells an item can reach by falling from any spawning field; rebuilt by InitIsReachable
		/// at the start of every Execute.
		/// </summary>
		private bool[] _isReachable;
		/// <summary>
		/// Upward diagonal directions, read with a step-based offset so the preferred side
		/// alternates between steps.
		/// </summary>
		private IList<int> _directions = new List<int> { BoardNeighbors.NORTH_WEST, BoardNeighbors.NORTH_EAST };
		/// <summary>
		/// Reused buffer returned by FindPossibleDirections; it is cleared and refilled for every
		/// cell, so a returned list is valid only until the next call.
		/// </summary>
		private List<int> _possibleDirections = new List<int>();
		/// <summary>
		/// Shuffled in place before each merge search.
		/// </summary>
		private IList<int> _mergeDirections = new List<int> { BoardNeighbors.NORTH_WEST, BoardNeighbors.NORTH, BoardNeighbors.NORTH_EAST };
		/// <summary>
		/// Table from a pair of super gem types to the merged type code; filled by InitMergeMap
		/// after injection.
		/// </summary>
		private IDictionary<ItemTypeId, IDictionary<ItemTypeId, string>> _mergeMap;
		/// <summary>
		/// Items already moved during the current step. They are skipped as sources, so every item
		/// moves at most one cell per step. A non-empty set after a step means another step is
		/// needed.
		/// </summary>
		private HashSet<Entity> _movedItems = new HashSet<Entity>();
		/// <summary>
		/// Current step number; multiplied by moveDuration, it gives the timestamps of the move
		/// steps being recorded.
		/// </summary>
		private int _step;
		/// <summary>
		/// Entities with Refilled, fetched once on the first Execute.
		/// </summary>
		private EntityCollection _refilledItems;
		/// <summary>
		/// Entities with MovePath, fetched once on the first Execute.
		/// </summary>
		private EntityCollection _movePathItems;
		private IDictionary<string, float> _durations = new Dictionary<string, float>();

		/// <summary>
		/// Maps a portal cell on the Covers layer to its paired cell, used both for beaming and for
		/// reachability.
		/// </summary>
		[Inject]
		public IConnections connections { get; set; }

		/// <summary>
		/// Checks every portal exit cell from the highest index down; each exit may beam one item
		/// per call.
		/// </summary>
		private void ProcessBeaming() {
			for (var i = board.count - 1; i >= 0; i--) {
				if (board.HasComponentAt(i, CId.PortalExit)) {
					CheckPortalExitAt(i);
				}
			}
		}

		/// <summary>
		/// If the first non-window cell below the exit holds an Empty item, pulls the first
		/// non-window item above the connected entrance there with the BEAM direction, which makes
		/// AddStep teleport it to the exit before the drop. An item that is Empty, not movable, or
		/// already moved this step stays put.
		/// </summary>
		private void CheckPortalExitAt(int exitIndex) {
			var beneathItem = FindEmptyTroughWindows(exitIndex, BoardNeighbors.SOUTH);
			if (beneathItem.HasComponent(CId.Empty)) {
				var entranceIndex = connections.GetConnection(LayerId.Covers, exitIndex);
				var gemUpstairsInColumn = FindEmptyTroughWindows(entranceIndex, BoardNeighbors.NORTH);
				var gemIndex = gemUpstairsInColumn.GetComponent<BoardPosition>(CId.BoardPosition).index;
				var shouldMove = !gemUpstairsInColumn.HasComponent(CId.Empty) && IsMovable(gemIndex) && !_movedItems.Contains(gemUpstairsInColumn);

				if (shouldMove) {
					MoveItems(beneathItem, gemUpstairsInColumn, BoardNeighbors.BEAM);
				}
			}
		}

		/// <summary>
		/// Walks from startIndex in direction, skipping cells whose item has Window, and returns
		/// the first non-window item; the start cell itself is never returned.
		/// </summary>
		private Entity FindEmptyTroughWindows(int startIndex, int direction) {
			var index = startIndex;
			Entity item;

			do {
				index = board.GetNeighborIndex(index, direction);
				item = board.GetItemAt(LayerId.Items, index);
			} while (item.HasComponent(CId.Window));

			return item;
		}

		[Inject]
		public DistributeColorsSignal distributeColors { get; set; }

		[Inject]
		public IDistributeColorContraints dcConstraints { get; set; }

		[Inject]
		public IUser user { get; set; }

		/// <summary>
		/// Asks the color distribution signal to assign colors to the given items, and reads
		/// success from result.value. With smart refill on, the constraints from ChooseConstraints
		/// are used with ACS probabilities; otherwise an empty constraint list is passed. If no
		/// assignment is found, it retries once with only SingleMatch, without ACS probabilities
		/// and under the fallback time limit.
		/// </summary>
		private void ColorRefilledItems(List<Entity> refilledRandomColorItems) {
			var constraints = new List<DistributeColorConstraints.Constraint>();

			if (settings.smartRefill.smartRefillEnabled) {
				ChooseConstraints(constraints);
			}

			var result = new ReturnValue<bool>();
			distributeColors.Dispatch(result, new DistributeColors.ValueObject() {
				variables = refilledRandomColorItems,
				constrains = constraints,
				globalDomain = null,
				useACSprobabilities = true,
				timeLimit = settings.smartRefill.refillTimeLimitMS
			});

			if (!result.value) {
				Log.Info("No color distribution for given constraints found. Try again with singleMatch constraint.");
				distributeColors.Dispatch(result, new DistributeColors.ValueObject() {
					variables = refilledRandomColorItems,
					constrains = new List<DistributeColorConstraints.Constraint>() {
						new DistributeColorConstraints.Constraint(dcConstraints.SingleMatch)},
					globalDomain = null,
					useACSprobabilities = false,
					timeLimit = settings.smartRefill.refillFallbackTimeLimitMS
				});
			}
		}

		/// <summary>
		/// Always adds MinMatchScore, then at most one more constraint: OneSuperGemCombo when the
		/// moves history is long enough and its summed values are low, otherwise NoCombo when any
		/// cascade limit is reached. Example: with turnsBefore5ComboRefill 3 and movesHistory [0,
		/// 1, 0], the count 3 ≥ 3 and the sum 1 ≤ 3, so OneSuperGemCombo is added.
		/// </summary>
		private void ChooseConstraints(List<DistributeColorConstraints.Constraint> constraints) {
			var constraintNames = new List<string>();

			constraintNames.Add("MinMatchScore");
			constraints.Add(new DistributeColorConstraints.Constraint(dcConstraints.MinMatchScore));

			int cascadesOnLastMove = lastRoundStatistics.amountCascades;
			// Last entry of cascadeHistory, or 0 when the history is empty.
			int cascadesOnAllMovesCombined = user.cascadeHistory.Count <= 0 ? 0 : user.cascadeHistory[user.cascadeHistory.Count - 1];
			// Sum of every cascadeHistory entry.
			int cascadesOver10Moves = 0;
			foreach (var c in user.cascadeHistory) {
				cascadesOver10Moves += c;
			}

			int colorMatchesOver3Turns = 0;
			foreach (var move in user.movesHistory) {
				colorMatchesOver3Turns += move;
			}

			if (user.movesHistory.Count >= settings.smartRefill.turnsBefore5ComboRefill && colorMatchesOver3Turns <= settings.smartRefill.turnsBefore5ComboRefill) {
				constraints.Add(new DistributeColorConstraints.Constraint(dcConstraints.OneSuperGemCombo));
				constraintNames.Add("OneSuperGemCombo");
			} else if ((level.maxCascades >= 0 && cascadesOnLastMove >= level.maxCascades) || (
				   cascadesOnLastMove >= settings.smartRefill.maxCascadesThisMove ||
				   cascadesOnAllMovesCombined >= settings.smartRefill.maxCascadesLastMove ||
				   cascadesOver10Moves >= settings.smartRefill.maxCascadesOver10Moves)) {
				// A negative level.maxCascades turns off only the level limit; the three settings
				// limits still apply. Example: maxCascades 5 and 6 cascades on the last move
				// selects NoCombo.
				constraints.Add(new DistributeColorConstraints.Constraint(dcConstraints.NoCombo));
			}

			Log.Info(string.Format("Using constraints {0}", String.Join(", ", constraintNames.ToArray())));
		}

		/// <summary>
		/// Replaces an item passing straight down through a converter window when it has
		/// ConverterMaterial; any other item is returned unchanged. The material item is sent to
		/// the converter's screen position, hidden after one move duration, marked ToBeRemoved and
		/// kept from triggering. A new entity of a weighted-random product type is created at the
		/// material's index, and its path starts at the converter cell, so it appears from the
		/// converter and then falls.
		/// </summary>
		private Entity HandleConverter(Entity converterItem, Entity materialItem) {
			var convertedItem = materialItem;

			if (materialItem.HasComponent(CId.ConverterMaterial)) {
				var converter = converterItem.GetComponent<Converter>(CId.Converter);
				var gotConvertedIndex = materialItem.GetComponent<BoardPosition>(CId.BoardPosition).index;
				var converterIndex = converterItem.GetComponent<BoardPosition>(CId.BoardPosition).index;
				var typeId = converter.products.WeightedRandom(converter.productWeights);
				// The product type "d" takes its hitpoints from RollDirtHitpoints; every other
				// product gets 1.
				var dirtHitpoints = 1;
				if (typeId == "d") {
					dirtHitpoints = RollDirtHitpoints();
				}

				convertedItem = entityCache.CreateEntity();
				initItem.Dispatch(convertedItem, typeId, gotConvertedIndex, new InitItemOptionsVO() { hitpoints = dirtHitpoints, initFromLevelData = false });
				if (convertedItem.HasComponent(CId.ItemColor)) {
					convertedItem.GetComponent<ItemColor>(CId.ItemColor).id = round.GetRandomColor();
				}

				EnsureMovePath(materialItem, gotConvertedIndex);
				var movePath = materialItem.EnsureComponent<MovePath>(CId.MovePath);
				movePath.AddStep(board.GetScreenPos(converterIndex), nextTimeStamp + settings.progressive.current.moveDuration, false);

				materialItem.PreventComponent(CId.Triggered);
				materialItem.PreventComponent(CId.Activated);
				materialItem.EnsureComponent(CId.ToBeRemoved);

				var eventsOnMaterial = materialItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var removeMaterialEvent = new ItemEvents.Event { id = ItemEventId.Hide };
				removeMaterialEvent.AddBaseDelay(materialItem);
				removeMaterialEvent.delay = nextTimeStamp + settings.progressive.current.moveDuration;
				eventsOnMaterial.events.Add(removeMaterialEvent);
				materialItem.PreventComponent(CId.Bounce);

				EnsureMovePath(convertedItem, converterIndex);
				var animatedEvents = convertedItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
				var waitForAnimatedShowEvent = new ItemEvents.Event { id = ItemEventId.Hide };
				animatedEvents.events.Add(waitForAnimatedShowEvent);
				// The Hide event carries no delay, and InitialShow is timed at the start of the
				// current step.
				var initialShowEvent = new ItemEvents.Event { id = ItemEventId.InitialShow, delay = currentTimeStamp };
				animatedEvents.events.Add(initialShowEvent);

				var converterEvents = converterItem.EnsureComponent<ItemEvents>(CId.ItemEvents);
				// The converter's activation is timed half a move duration into the current step.
				var activateConverterEvent = new ItemEvents.Event { id = ItemEventId.ActivateConverter, delay = currentTimeStamp + settings.progressive.current.moveDuration / 2f };
				converterEvents.events.Add(activateConverterEvent);
			}

			return convertedItem;
		}

		/// <summary>
		/// Collects each hitpoints value from 0 to 5 for which the level defines a spawn percentage
		/// under the Dirt type followed by an underscore and that number, then passes the values
		/// and percentages to WeightedRandom. Returns 1 when none are defined. Example: entries for
		/// 2 at 30 and 4 at 70 make 2 and 4 the only candidates, weighted 30 to 70.
		/// </summary>
		private int RollDirtHitpoints() {
			var possibleHitpoints = new List<int>();
			var probabilities = new List<int>();
			for (var i = 0; i < 6; i++) {
				var probability = 0;
				if (level.itemSpawnPercentages.TryGetValue(ItemTypeId.Dirt + "_" + i, out probability)) {
					possibleHitpoints.Add(i);
					probabilities.Add(probability);
				}
			}

			if (possibleHitpoints.Count <= 0) {
				return 1;
			}

			return possibleHitpoints.WeightedRandom(probabilities);
		}

		[Inject]
		public RefillGemSignal refillGem { get; set; }

		[Inject]
		public IItemFactory factory { get; set; }

		/// <summary>
		/// Clears the reachability map, then flood-fills it from every field with Spawning; the
		/// array is allocated only on first use.
		/// </summary>
		private void InitIsReachable() {
			if (_isReachable == null) {
				_isReachable = new bool[board.count];
			}

			for (var i = 0; i < _isReachable.Length; i++) {
				_isReachable[i] = false;
			}

			foreach (var fieldIndex in board.allIndices) {
				if (board.GetItemAt(LayerId.Fields, fieldIndex).HasComponent(CId.Spawning)) {
					_isReachable[fieldIndex] = true;
					MarkReachableFields(fieldIndex, BoardNeighbors.SOUTH);
				}
			}
		}

		/// <summary>
		/// Marks the cell one step from prevIndex in direction and recurses from it. Off-board,
		/// already-marked and blocking cells end the walk. A portal entrance is entered only from
		/// straight above; it and its connected cell are marked, and the walk continues south from
		/// the connected cell. Window cells are likewise passed only straight down. Any other cell
		/// spreads to south-west, south and south-east, matching how items fall and slide.
		/// </summary>
		private void MarkReachableFields(int prevIndex, int direction) {
			var currentIndex = board.GetNeighborIndex(prevIndex, direction);
			if (currentIndex == -1) return;
			if (_isReachable[currentIndex]) return;
			if (IsBlocking(currentIndex)) return;

			if (board.GetItemAt(LayerId.Covers, currentIndex).HasComponent(CId.PortalEntrance)) {
				if (direction == BoardNeighbors.SOUTH) {
					_isReachable[currentIndex] = true;
					var portalEntrance = connections.GetConnection(LayerId.Covers, currentIndex);
					_isReachable[portalEntrance] = true;
					MarkReachableFields(portalEntrance, BoardNeighbors.SOUTH);
				}
			} else if (board.GetItemAt(LayerId.Items, currentIndex).HasComponent(CId.Window)) {
				// Gems cannot slide downwards over windows
				if (direction == BoardNeighbors.SOUTH) {
					_isReachable[currentIndex] = true;
					MarkReachableFields(currentIndex, BoardNeighbors.SOUTH);
				}
			} else {
				_isReachable[currentIndex] = true;
				MarkReachableFields(currentIndex, BoardNeighbors.SOUTH_WEST);
				MarkReachableFields(currentIndex, BoardNeighbors.SOUTH);
				MarkReachableFields(currentIndex, BoardNeighbors.SOUTH_EAST);
			}
		}

		/// <summary>
		/// Sized to the board width; ResetFallingItemsCount zeroes it at the start of every step.
		/// </summary>
		private void InitFallingItemsCount() {
			fallingItemsCountInColumn = new int[board.width];
		}

		private void ResetFallingItemsCount() {
			for (var i = 0; i < fallingItemsCountInColumn.Length; i++) {
				fallingItemsCountInColumn[i] = 0;
			}
		}

		/// <summary>
		/// A zero entry makes PrioritizeDirectionList start its lookup chain at the table's first
		/// slot.
		/// </summary>
		private void ResetLastUsedDirection() {
			_lastUsedDirectionIndexForIndex = new int[board.count];
			for (var i = 0; i < _lastUsedDirectionIndexForIndex.Length; i++) {
				_lastUsedDirectionIndexForIndex[i] = 0;
			}
		}

		/// <summary>
		/// Visits every cell from the bottom up, starting at the right on even steps and at the
		/// left on odd ones, so diagonal pulls do not always favor one side.
		/// </summary>
		private void ProcessFalling() {
			IList<int> indices;
			if (_step % 2 == 0) {
				indices = board.allIndicesByScreenPositionBottomRightToTop;
			} else {
				indices = board.allIndicesByScreenPositionBottomLeftToTop;
			}

			foreach (var index in indices) {
				HandleItemsAt(index);
			}
		}

		/// <summary>
		/// For an Empty, non-blocking cell, tries the candidate upward sources in priority order
		/// and stops at the first pull that succeeds, so a cell receives at most one item per call.
		/// </summary>
		private void HandleItemsAt(int index) {
			var item = board.GetItemAt(LayerId.Items, index);

			if (item.HasComponent(CId.Empty) && !IsBlocking(index)) {
				_possibleDirections = FindPossibleDirections(index);
				PrioritizeDirectionList(index, _possibleDirections);
				var dirHasBeenFound = false;
				for (var i = 0; i < _possibleDirections.Count && !dirHasBeenFound; i++) {
					var dir = _possibleDirections[i];

					var sourceIndex = board.GetNeighborIndex(index, dir);

					var sourceExit = sourceIndex > 0 && board.HasComponentAt(sourceIndex, CId.Exit) && board.HasComponentAt(sourceIndex, CId.Slipping);

					// Do not drop onto exit - let the slipping object fall alone
					if (sourceExit) continue;

					dirHasBeenFound = TryToMove(index, item, dir);
				}
			}
		}

		/// <summary>
		/// Straight up is always a candidate; a diagonal is added only when CheckCanTakeGemFromSide
		/// allows it. Example: south-west blocking without glue and south-east open gives
		/// [NORTH_WEST, NORTH].
		/// </summary>
		private List<int> FindPossibleDirections(int index) {
			_possibleDirections.Clear();
			if (CheckCanTakeGemFromSide(index, BoardNeighbors.SOUTH_WEST)) {
				_possibleDirections.Add(BoardNeighbors.NORTH_WEST);
			}
			_possibleDirections.Add(BoardNeighbors.NORTH);
			if (CheckCanTakeGemFromSide(index, BoardNeighbors.SOUTH_EAST)) {
				_possibleDirections.Add(BoardNeighbors.NORTH_EAST);
			}
			return _possibleDirections;
		}

		/// <summary>
		/// True when the cell above is unreachable, because then only the diagonals can fill this
		/// cell. Otherwise true only when the lower cell on that side is blocking and has no Glue,
		/// so items slide sideways only around obstacles.
		/// </summary>
		private bool CheckCanTakeGemFromSide(int index, int southDirection) {
			if (IsUnreachableAbove(index)) {
				return true;
			}

			var southIndex = board.GetNeighborIndex(index, southDirection);
			var southItem = board.GetItemAt(LayerId.Items, southIndex);
			return southIndex >= 0 && (IsBlocking(southIndex) && !southItem.HasComponent(CId.Glue));
		}

		/// <summary>
		/// Picks a preferred direction and rotates the list left until that direction is first,
		/// keeping the cyclic order of the rest. The choice starts from the cell's last used
		/// direction and follows NEXT_NORDIC_DIRECTION_LOOKUP until the result is in the list.
		/// Example: with [NORTH_WEST, NORTH, NORTH_EAST] and NORTH_EAST chosen at index 2, two
		/// rotations give [NORTH_EAST, NORTH_WEST, NORTH].
		/// </summary>
		private void PrioritizeDirectionList(int index, List<int> possibleDirections) {
			if (possibleDirections == null || possibleDirections.Count == 0) {
				return;
			}
			var lastDirIndex = _lastUsedDirectionIndexForIndex[index];
			var priorityIndex = -1;
			do {
				lastDirIndex = NEXT_NORDIC_DIRECTION_LOOKUP[lastDirIndex];
				priorityIndex = possibleDirections.IndexOf(lastDirIndex);
			} while (priorityIndex < 0);

			// Special case: If the upper neighbors of a column are unreachable, give priority to rotating diagonals according to their blocking state.
			if (IsUnreachableAbove(index)) {
				// When the cell above is unreachable, FindPossibleDirections has added both
				// diagonals. The side whose lower neighbor is blocked or off-board is preferred;
				// if both or neither are, the lookup's choice stands.
				var sw = IsBlockingOrEdgeOfBoard(board.GetNeighborIndex(index, BoardNeighbors.SOUTH_WEST));
				var se = IsBlockingOrEdgeOfBoard(board.GetNeighborIndex(index, BoardNeighbors.SOUTH_EAST));
				if (sw && !se) {
					lastDirIndex = BoardNeighbors.NORTH_WEST;
					priorityIndex = possibleDirections.IndexOf(lastDirIndex);
				}
				else if (!sw && se) {
					lastDirIndex = BoardNeighbors.NORTH_EAST;
					priorityIndex = possibleDirections.IndexOf(lastDirIndex);
				}
			}

			for (; priorityIndex > 0; priorityIndex--) {
				possibleDirections.Add(possibleDirections[0]);
				possibleDirections.RemoveAt(0);
			}
		}

		/// <summary>
		/// False for a cell with no north neighbor; true only when a north neighbor exists that no
		/// spawning field can reach.
		/// </summary>
		private bool IsUnreachableAbove(int index) {
			var dirIndex = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
			return dirIndex != -1 && !_isReachable[dirIndex];
		}

		/// <summary>
		/// Pulls the item from the neighbor in dir into the Empty item at index. Straight up, it
		/// climbs past window cells and remembers the first window carrying a Converter so
		/// MoveItems can convert the item; running off the board fails. A spawning source first
		/// gets refillGem dispatched, then its item drops south. Any other source must be movable.
		/// If the immediate neighbor's item already moved this step, the pull fails and
		/// HandleItemsAt tries the next direction. Success records dir for the cell's rotation.
		/// </summary>
		private bool TryToMove(int index, Entity item, int dir) {
			var sourceIndex = board.GetNeighborIndex(index, dir);
			Entity converter = null;
			if (sourceIndex > -1) {
				var sourceCandidate = board.GetItemAt(LayerId.Items, sourceIndex);

				if (!_movedItems.Contains(sourceCandidate)) {
					while (dir == BoardNeighbors.NORTH && board.HasComponentAt(sourceIndex, CId.Window)) {
						if (converter == null && sourceCandidate.HasComponent(CId.Converter)) {
							converter = sourceCandidate;
						}

						sourceIndex = board.GetNeighborIndex(sourceIndex, dir);
						if (sourceIndex < 0) return false;

						sourceCandidate = board.GetItemAt(LayerId.Items, sourceIndex);
					}

					if (dir == BoardNeighbors.NORTH && board.HasComponentAt(sourceIndex, CId.Spawning)) {
						refillGem.Dispatch(sourceCandidate);
						MoveItems(item, sourceCandidate, BoardNeighbors.SOUTH);
						_lastUsedDirectionIndexForIndex[index] = dir;
						return true;
					}
					if (IsMovable(sourceIndex)) {
						MoveItems(item, sourceCandidate, BoardNeighbors.OPPOSITE_OF(dir), converter);
						_lastUsedDirectionIndexForIndex[index] = dir;
						return true;
					}
				}
			}
			return false;
		}

		private bool IsCreator(int index) {
			var field = board.GetItemAt(LayerId.Fields, index);
			return field.HasComponent(CId.Creator);
		}

		private void HandleNeighborAt(Entity item, int index) {
			var swap = SwappingWithSlippery(index);
			if (!swap) {
				var sourceIndex = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
				if (sourceIndex >= 0) {
					var sourceCandidate = board.GetItemAt(LayerId.Items, sourceIndex);
					if (_movedItems.Contains(sourceCandidate)) {
						return;
					}
					if (board.HasComponentAt(sourceIndex, CId.Spawning)) {
						refillGem.Dispatch(sourceCandidate);
						MoveItems(item, sourceCandidate, BoardNeighbors.SOUTH);
					} else if (!sourceCandidate.HasComponent(CId.Empty)) {
						if (sourceCandidate.HasComponent(CId.Window)) {
							HandleNeighborAt(item, sourceIndex);
						} else if (IsMovable(sourceIndex)) {
							MoveItems(item, sourceCandidate, BoardNeighbors.SOUTH);
						}
					}
				}
			}
		}

		private bool SwappingWithSlippery(int index) {
			if (!IsCreator(index)) {
				for (int i = 0, max = _directions.Count; i < max; i++) {
					var dir = _directions[(i + _step) % 2];
					var sourceIndex = board.GetNeighborIndex(index, dir);
					if (sourceIndex >= 0) {
						var sourceCandidate = board.GetItemAt(LayerId.Items, sourceIndex);
						if (_movedItems.Contains(sourceCandidate)) {
							continue;
						}
						if (sourceCandidate.HasComponent(CId.Slipping) && !IsDroppableOnExit(sourceIndex)) {
							var sourceCandidate1 = board.GetNeighborIndex(sourceIndex, BoardNeighbors.SOUTH);
							if (sourceCandidate1 == -1 || board.HasComponentAt(sourceCandidate1, CId.Slippery)) {
								var item = board.GetItemAt(LayerId.Items, index);
								MoveItems(item, sourceCandidate, BoardNeighbors.OPPOSITE_OF(dir));
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private void RemoveView(Entity item) {
			if (item.HasComponent(CId.ViewComponent)) {
				var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
				if (viewComponent.view != null) {
					viewComponent.view.Remove();
					viewComponent.view = null;
				}
			}
		}

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IEntityCache entityCache { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		/// <summary>
		/// Called after property injection, so _mergeMap is ready before Execute runs. Every
		/// pairing is entered in both orders, so the lookup does not depend on which item is found
		/// first.
		/// </summary>
		[PostConstruct]
		public void InitMergeMap() {
			_mergeMap = new Dictionary<ItemTypeId, IDictionary<ItemTypeId, string>> {
				{ ItemTypeId.Bomb, new Dictionary<ItemTypeId, string>()},
				{ ItemTypeId.Bullet, new Dictionary<ItemTypeId, string>()},
				{ ItemTypeId.Rainbow, new Dictionary<ItemTypeId, string>()}
			};

			IDictionary<ItemTypeId, string> bombSupergemMaps = _mergeMap[ItemTypeId.Bomb];
			IDictionary<ItemTypeId, string> bulletSupergemMaps = _mergeMap[ItemTypeId.Bullet];
			IDictionary<ItemTypeId, string> rainbowmMaps = _mergeMap[ItemTypeId.Rainbow];

			bombSupergemMaps[ItemTypeId.Bomb] = "B";
			bombSupergemMaps[ItemTypeId.Bullet] = "Z";
			bombSupergemMaps[ItemTypeId.Rainbow] = "Y";

			bulletSupergemMaps[ItemTypeId.Bomb] = "Z";
			bulletSupergemMaps[ItemTypeId.Bullet] = "S";
			bulletSupergemMaps[ItemTypeId.Rainbow] = "X";

			rainbowmMaps[ItemTypeId.Bomb] = "Y";
			rainbowmMaps[ItemTypeId.Bullet] = "X";
			rainbowmMaps[ItemTypeId.Rainbow] = "R";
		}

		/// <summary>
		/// When the level enables super merging, scans from the highest index down for an unmoved
		/// AutoMerging item that is not Activated or prevented, and merges it with one eligible
		/// unmoved upward neighbor. The neighbor is then moved into the item's cell, and a new
		/// Empty entity takes the neighbor's cell, displacing the original item from the Items
		/// layer. The method returns after one merge; LoopOverItems runs further passes for any
		/// other merges.
		/// </summary>
		private void ProcessMerging() {
			if (!level.superMergingEnabled) {
				return;
			}

			for (var i = board.count - 1; i >= 0; i--) {
				var item = board.GetItemAt(LayerId.Items, i);

				if (_movedItems.Contains(item)) {
					continue;
				}

				if (item.HasComponent(CId.AutoMerging) && !item.HasComponent(CId.Activated) && !PreventAutoMerging(item)) {
					// Randomize the merge direction first. Otherwise we lose balance by handling gems in the order top left, top, top right
					_mergeDirections.Shuffle();
					foreach (var dir in _mergeDirections) {
						var neighbor = board.GetNeighbor(LayerId.Items, i, dir);
						if (_movedItems.Contains(neighbor)) {
							continue;
						}
						if (neighbor.HasComponent(CId.AutoMerging) && !PreventAutoMerging(neighbor)) {
							MergeItems(item, neighbor);
							var fillItem = entityCache.CreateEntity();
							itemFactory.InitEmptyItem(fillItem, i, LayerId.Items);
							MoveItems(fillItem, neighbor, BoardNeighbors.OPPOSITE_OF(dir));
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the entity has no BoardPosition, or when any entity stacked at its cell has
		/// PreventAutoMerging.
		/// </summary>
		private bool PreventAutoMerging(Entity neighbor) {
			return !neighbor.HasComponent(CId.BoardPosition) || itemHelper.StackContainsComponent(CId.PreventAutoMerging, neighbor.GetComponent<BoardPosition>(CId.BoardPosition).index);
		}

		/// <summary>
		/// Schedules both items at the next step's timestamp: the item gets the "o" step and the
		/// neighbor gets the merged type from GetMergedType. Removing AutoMerging from the neighbor
		/// keeps it out of later merges.
		/// </summary>
		private void MergeItems(Entity item, Entity neighbor) {
			var itemComponent = item.GetComponent<ItemType>(CId.ItemType);
			var neighborComponent = neighbor.GetComponent<ItemType>(CId.ItemType);
			var delayedMergingItem = item.EnsureComponent<DelayedMerging>(CId.DelayedMerging);
			delayedMergingItem.AddStep(nextTimeStamp, "o");
			var mergedType = GetMergedType(itemComponent.id, neighborComponent.id);
			var delayedMerging = neighbor.EnsureComponent<DelayedMerging>(CId.DelayedMerging);
			delayedMerging.AddStep(nextTimeStamp, mergedType);
			neighbor.RemoveComponent(CId.AutoMerging);
			audioService.Play(AudioId.MergeSupergems, delay: currentTimeStamp);
			lastRoundStatistics.supersMerged++;
		}

		/// <summary>
		/// Returns an empty string when either type has no entry in the table.
		/// </summary>
		private string GetMergedType(ItemTypeId typeA, ItemTypeId typeB) {
			var result = string.Empty;
			if (_mergeMap.ContainsKey(typeA)) {
				var typeEntryDict = _mergeMap[typeA];
				if (typeEntryDict.ContainsKey(typeB)) {
					result = typeEntryDict[typeB];
				}
			}
			return result;
		}

		private void ProcessTrickling() {
			var left = _step % 2;
			var width = board.width;
			var height = board.height;
			for (var j = 0; j < width; j++) {
				var x = left <= 0 ? width - 1 - j : j;
				var trickleState = TrickleState.LookForBlocker;
				for (var y = 0; y < height; y++) {
					var index = board.GetIndex(x, y);
					var blocker = IsBlocking(index);
					switch (trickleState) {
					case TrickleState.LookForBlocker:
						if (blocker) {
							trickleState = TrickleState.LookForTrickling;
						}
						break;
					case TrickleState.LookForTrickling:
						var item = board.GetItemAt(LayerId.Items, index);
						if (!blocker) {
							if (item.HasComponent(CId.Empty) && !IsCreator(index)) {
								if (CheckTricklingNeighbors(index)) {
									trickleState = TrickleState.LookForBlocker;
								}
							} else if (!item.HasComponent(CId.Window)) {
								trickleState = TrickleState.LookForBlocker;
							}
						}
						break;
					}
				}
			}
		}

		private bool CheckTricklingNeighbors(int emptyIndex) {
			for (int i = 0; i < _directions.Count; i++) {
				var dir = _directions[(i + _step) % 2];
				var sourceIndex = board.GetNeighborIndex(emptyIndex, dir);
				if (sourceIndex >= 0 && CanTrickle(sourceIndex)) {
					var destinationItem = board.GetItemAt(LayerId.Items, emptyIndex);
					var sourceItem = board.GetItemAt(LayerId.Items, sourceIndex);
					MoveItems(destinationItem, sourceItem, BoardNeighbors.OPPOSITE_OF(dir));
					return true;
				}
			}
			return false;
		}

		private bool CanTrickle(int index) {
			var item = board.GetItemAt(LayerId.Items, index);
			if (_movedItems.Contains(item)) {
				return false;
			}

			return !IsDroppableOnExit(index) && IsMovable(index);
		}

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public FindAndDissolveCombosSignal findAndDissolveCombos { get; set; }

		[Inject]
		public AdjustColorSpawningPercentagesSignal adjustColorSpawningPercentages { get; set; }

		[Inject]
		public EnterRenderRefillingSignal enterRenderRefilling { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public InitItemSignal initItem { get; set; }

		/// <summary>
		/// Start of the current step. Example: step 2 with moveDuration 0.25 gives 0.5, and
		/// nextTimeStamp gives 0.75, when one cell of motion ends.
		/// </summary>
		private float currentTimeStamp {
			get {
				return _step * settings.progressive.current.moveDuration;
			}
		}

		private float nextTimeStamp {
			get {
				return (_step + 1) * settings.progressive.current.moveDuration;
			}
		}

		public override void Execute() {
			if (_refilledItems == null) {
				_refilledItems = entityCache.GetCollection(CId.Refilled);
			}
			if (_movePathItems == null) {
				_movePathItems = entityCache.GetCollection(CId.MovePath);
			}

			var refilled = false;
			// Timestamps restart at zero for each run.
			_step = 0;
			_durations.Clear();
			var totalIterations = 0;
			InitFallingItemsCount();
			if (_lastUsedDirectionIndexForIndex == null) {
				ResetLastUsedDirection();
			}
			InitIsReachable();
			// Each iteration is one step; refilled becomes true once any step moves something and
			// stays true.
			do {
				ResetFallingItemsCount();
				_movedItems.Clear();
				totalIterations += LoopOverItems();
				_step++;
				refilled |= (_movedItems.Count > 0);
			} while (_movedItems.Count > 0 && _step < MAX_ITERATIONS);

			var refilledRandomColorItems = new List<Entity>();
			// Trailing waiting steps are dropped. A path left with at most one step belongs to an
			// item that never moved, so its MovePath is removed.
			foreach (var item in _movePathItems.GetEntities()) {
				var movePath = item.GetComponent<MovePath>(CId.MovePath);
				movePath.TrimWaitingStepsAtEnd();
				if (movePath.steps.Count <= 1) {
					item.RemoveComponent(CId.MovePath);
				}
			}
			// Clears every Refilled marker and collects the items still carrying the Random color
			// id for coloring.
			foreach (var item in _refilledItems.GetEntities()) {
				item.RemoveComponent(CId.Refilled);
				if (item.HasComponent(CId.ItemColor) && item.GetComponent<ItemColor>(CId.ItemColor).id == ColorId.Random) {
					refilledRandomColorItems.Add(item);
				}
			}
			// Colors are assigned after the spawn percentages are adjusted and before the render
			// phase is entered.
			if (refilled) {
				round.canReshuffle = true;
				lastRoundStatistics.gemRefilled = true;
				adjustColorSpawningPercentages.Dispatch();
				ColorRefilledItems(refilledRandomColorItems);
				enterRenderRefilling.Dispatch();
			} else {
				findAndDissolveCombos.Dispatch(false);
			}
		}

		/// <summary>
		/// Repeats beaming, falling and merging until a pass adds no item to _movedItems, or until
		/// MAX_ITERATIONS passes. Because each move leaves an Empty item behind for the next pass,
		/// one step can shift a whole column down by a cell. Unmoved items then get a waiting step.
		/// Returns the number of passes.
		/// </summary>
		private int LoopOverItems() {
			int movedItemsCount;
			var totalIterations = 0;
			do {
				movedItemsCount = _movedItems.Count;
				ProcessBeaming();
				ProcessFalling();
				ProcessMerging();
				totalIterations++;
			} while (movedItemsCount < _movedItems.Count && totalIterations < MAX_ITERATIONS);
			AddWaitingSteps();
			return totalIterations;
		}

		/// <summary>
		/// Each item that did not move this step gets a step that holds its position until
		/// nextTimeStamp, so movement in later steps starts at the right time. Execute removes
		/// trailing ones through TrimWaitingStepsAtEnd.
		/// </summary>
		private void AddWaitingSteps() {
			foreach (var i in board.allIndices) {
				var item = board.GetItemAt(LayerId.Items, i);
				if (_movedItems.Contains(item)) {
					continue;
				}
				EnsureMovePath(item, i);
				var pos = board.GetScreenPos(i);
				var movePath = item.GetComponent<MovePath>(CId.MovePath);
				movePath.AddStep(pos, nextTimeStamp, true);
			}
		}

		/// <summary>
		/// Swaps the BoardPosition indices of the two entities, puts emptyItem into the movable
		/// item's old cell, and appends a step taking the movable item to the empty cell by
		/// nextTimeStamp. With a converter, the converted item moves in place of the original. The
		/// column count comes from the source cell and is incremented after it is read, so the
		/// first mover in a column this step gets rank 0. The moved item joins _movedItems.
		/// </summary>
		private void MoveItems(Entity emptyItem, Entity movableItem, int direction, Entity converterItem = null) {
			if (converterItem != null) {
				movableItem = HandleConverter(converterItem, movableItem);
			}
			var emptyData = emptyItem.GetComponent<BoardPosition>(CId.BoardPosition);
			var movableData = movableItem.GetComponent<BoardPosition>(CId.BoardPosition);
			var movableIndex = movableData.index;
			var emptyIndex = emptyData.index;
			emptyData.index = movableIndex;
			movableData.index = emptyIndex;

			board.SetItemAt(LayerId.Items, emptyItem, movableIndex);

			var x = board.GetGridX(movableIndex);
			var fallingItems = fallingItemsCountInColumn[x]++;

			EnsureMovePath(movableItem, movableIndex);
			AddStep(movableItem, emptyIndex, direction, fallingItems, currentTimeStamp, nextTimeStamp);
			// The target cell is written only when emptyIndex lies within the board.
			if (emptyIndex >= 0 && emptyIndex < board.count) {
				board.SetItemAt(LayerId.Items, movableItem, emptyIndex);
			}
			_movedItems.Add(movableItem);
		}

		/// <summary>
		/// Unlike IsBlocking, an off-board index (-1) counts as blocked, so a board edge makes the
		/// opposite diagonal preferred.
		/// </summary>
		private bool IsBlockingOrEdgeOfBoard(int index) {
			if (index == -1) {
				return true;
			}
			var items = board.GetItemsAt(index);
			for (var i = items.Count - 1; i >= 0; i--) {
				var item = items[i];
				if (item.HasComponent(CId.Blocking)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Blocks when any entity in the stack at index has Blocking; -1 returns false.
		/// </summary>
		private bool IsBlocking(int index) {
			if (index > -1) {
				var items = board.GetItemsAt(index);
				for (var i = items.Count - 1; i >= 0; i--) {
					var item = items[i];
					if (item.HasComponent(CId.Blocking)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The second entity in the stack at index must have Movable, and no entity in the stack
		/// may have SwapBlocking.
		/// </summary>
		private bool IsMovable(int index) {
			var items = board.GetItemsAt(index);
			var item = items[1];
			if (!item.HasComponent(CId.Movable)) {
				return false;
			}
			for (var i = items.Count - 1; i >= 0; i--) {
				item = items[i];
				if (item.HasComponent(CId.SwapBlocking)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gives the item a MovePath starting at its position at index at currentTimeStamp, unless
		/// the path already has steps; an item that waited during earlier steps keeps its existing
		/// start.
		/// </summary>
		private void EnsureMovePath(Entity item, int index) {
			var movePath = item.EnsureComponent<MovePath>(CId.MovePath);
			if (!movePath.hasSteps) {
				var pos = board.GetScreenPos(index);
				movePath.AddStep(pos, currentTimeStamp);
			}
		}

		/// <summary>
		/// The start delay is set once per path from the item's column rank in this step. With
		/// moveDuration 0.2, rank 0 gets 0, rank 2 gets 0.12, and rank 5 is capped at 3 × 0.2 × 0.3
		/// = 0.18. A BEAM move first holds the last position until currentTime if the path ended
		/// earlier, then jumps at currentTime to the cell above the target and falls from there.
		/// Items without PreventBounce get Bounce.
		/// </summary>
		private void AddStep(Entity item, int targetIndex, int direction, int fallingItems, float currentTime, float nextTime) {
			var screenPos = board.GetScreenPos(targetIndex);
			var movePath = item.GetComponent<MovePath>(CId.MovePath);
			if (!movePath.hasDelay) {
				movePath.delay = System.Math.Min(3, fallingItems) * settings.progressive.current.moveDuration * DELAY_FACTOR;
			}
			if (direction == BoardNeighbors.BEAM) {
				var enterIndex = board.GetNeighborIndex(targetIndex, BoardNeighbors.NORTH);
				var exitScreenPos = board.GetScreenPos(enterIndex);
				var lastStep = movePath.lastStep;
				if (lastStep != null && lastStep.targetTime < currentTime) {
					movePath.AddStep(lastStep.targetPosition, currentTime);
				}
				movePath.AddStep(exitScreenPos, currentTime);
			}
			movePath.AddStep(screenPos, nextTime);
			if (!item.HasComponent(CId.PreventBounce)) {
				item.EnsureComponent(CId.Bounce);
			}
		}

		private bool IsDroppableOnExit(int index) {
			var field = board.GetItemAt(LayerId.Fields, index);
			var item = board.GetItemAt(LayerId.Items, index);
			return field.HasComponent(CId.Exit) && item.HasComponent(CId.Droppable);
		}
	}
}
