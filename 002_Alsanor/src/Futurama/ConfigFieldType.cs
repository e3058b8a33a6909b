/*
 * Defines the one-character codes a config uses for board fields and maps each code to an
 * ItemTypeId through one shared static dictionary. Several codes share one id, so the id alone
 * cannot tell them apart.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class ConfigFieldType
	{
		public const string NORMAL = "O";
		public const string EMPTY = "-";
		public const string BACKGROUND = "X";
		public const string SPAWNER = "A";
		public const string VISIBLE_SPAWNER = "a";
		public const string CREATOR = "C";
		public const string EXIT = "E";
		public const string WARP_FIELD = "f";
		public const string DROPPABLE_SPAWNER = "N";
		public const string VISIBLE_DROPPABLE_SPAWNER = "n";
		public const string CONVEYOR_PLATFORM = ">";
		public const string CONVEYOR_GAP = "~";

		/// <summary>
		/// Keys compare case-sensitively, so "A" and "a" are separate entries, yet both give
		/// Spawning, as do "N" and "n"; "&gt;" and "~" both give ConveyorField. The indexer throws
		/// KeyNotFoundException for an unlisted code.
		/// </summary>
		public static readonly Dictionary<string, ItemTypeId> ToItemTypeId = new Dictionary<string, ItemTypeId> {
			{ NORMAL, ItemTypeId.None },
			{ EMPTY, ItemTypeId.Empty },
			{ BACKGROUND, ItemTypeId.BackgroundField },
			{ SPAWNER, ItemTypeId.Spawning },
			{ VISIBLE_SPAWNER, ItemTypeId.Spawning },
			{ CREATOR, ItemTypeId.Creator },
			{ EXIT, ItemTypeId.ExitField },
			{ DROPPABLE_SPAWNER, ItemTypeId.Spawning },
			{ VISIBLE_DROPPABLE_SPAWNER, ItemTypeId.Spawning },
			{ WARP_FIELD, ItemTypeId.WarpField },
			{ CONVEYOR_PLATFORM, ItemTypeId.ConveyorField },
			{ CONVEYOR_GAP, ItemTypeId.ConveyorField }
		};
	}
}
