/*
 * Computes per-color spawn weights for the round from how well gems on the board currently
 * connect. Execute collects gem clusters (ignoring empties) and asks the adaptive color spawning
 * service for the largest connection count. CalculateTotalColors turns that count into a total
 * weight using a log curve plus a level-dependent offset, clamped to 20..112. Execute then hands
 * the total out in chunks of at most 16 along the round's color order and stores the map on the
 * round.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class AdjustColorSpawningPercentages : Command
	{
		const int COLORS_MIN = 20;
		const int COLORS_MAX = 112;
		const int COLORS_MULTIPLIER = 61;
		const int COLORS_OFFSET = -27;
		const int WEIGHT_FULL = 16;

		[Inject]
		public FindGemClustersSignal findGemClusters { get; set; }

		[Inject]
		public IAdaptiveColorSpawning adaptiveColorSpawning { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		public override void Execute()
		{
			var clusters = new List<GemCluster>();
			findGemClusters.Dispatch (clusters, FindGemClusters.Options.IgnoreEmpties);
			var maxConnections = adaptiveColorSpawning.GetMaxConnections (clusters, true);

			var colorCount = CalculateTotalColors (maxConnections);
			var colorSpawnPercentages = new Dictionary<ColorId, int> ();

			var colorOrder = round.colorOrder;
			for (int i = 0, count = colorOrder.Count; i < count; i++) {
				ColorId colorId = colorOrder[i];
				// clamping to make sure the color weight is not larger than 16
				if (colorCount >= WEIGHT_FULL) {
					colorSpawnPercentages[colorId] = WEIGHT_FULL;
				} else {
					colorSpawnPercentages[colorId] = colorCount;
				}
				// Example: a total of 40 gives the first three colors 16, 16 and 8, then 40-48 =
				// -8 ends the loop. Colors after that get no entry at all, and the maximum of 112
				// covers seven colors at 16.
				colorCount -= WEIGHT_FULL;
				if (colorCount <= 0) {
					break;
				}
			}

			round.colorSpawnPercentages = colorSpawnPercentages;
		}

		private int CalculateTotalColors(int connections) {
			// Example: 10 connections gives log10 = 1, so 1*61 - 27 = 34 plus the ACS offset,
			// rounded and then clamped.
			var colorCount = (int)Math.Round (Math.Log10 (connections) * COLORS_MULTIPLIER + COLORS_OFFSET + GetACSOffset(connections));
			// clamp color count to MIN and MAX
			var result = Math.Min(Math.Max (colorCount, COLORS_MIN), COLORS_MAX);

			return result;
		}

		/// <summary>
		/// Interpolates between level.acsMin and acsMax by where connections falls between
		/// connectionsStart and connectionsAll. Example: start 10, all 30, connections 20 gives
		/// 0.5; with acsMin 0 and acsMax 10 the result is 5. If the range is empty, percentage
		/// stays 1 and the result is acsMax. The int cast truncates toward zero.
		/// </summary>
		private int GetACSOffset(int connections) {
			if (level.acsMin == level.acsMax) {
				return level.acsMin;
			}

			var percentage = 1f;

			if (adaptiveColorSpawning.connectionsAll > adaptiveColorSpawning.connectionsStart) {
				// clamp
				connections = Math.Max (adaptiveColorSpawning.connectionsStart, connections);
				connections = Math.Min (adaptiveColorSpawning.connectionsAll, connections);

				percentage = (connections - (float)adaptiveColorSpawning.connectionsStart) / (adaptiveColorSpawning.connectionsAll - (float)adaptiveColorSpawning.connectionsStart);
			}

			var result = level.acsMin + (int)(percentage * (level.acsMax - level.acsMin));

			return result;
		}
	}
}
