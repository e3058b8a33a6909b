/*
 * Turns one-character cover codes into ItemTypeId values through a lookup table, and exposes each
 * code again as a named constant.
 */
using System.Collections.Generic;
namespace Alsanor.Futurama
{
	public class ConfigCoverType
	{
		/// <summary>
		/// Keys are compared case-sensitively, so "p" and "P" give PortalEntrance and PortalExit,
		/// and "m" and "M" give Marmalade and Magnet. An unlisted code makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary<string, ItemTypeId> ToItemTypeId = new Dictionary<string, ItemTypeId>()
		{
			{ "#", ItemTypeId.Caged},
			{ "-", ItemTypeId.Empty },
			{ "M", ItemTypeId.Magnet },
			{ "p", ItemTypeId.PortalEntrance },
			{ "P", ItemTypeId.PortalExit },
			{ "S", ItemTypeId.SpawnClimberField },
			{ "m", ItemTypeId.Marmalade },
			{ "C", ItemTypeId.Chest },
			{ "@", ItemTypeId.Camouflage },
		};
		public const string CAGED = "#";
		public const string EMPTY = "-";
		public const string MAGNET = "M";
		public const string PORTAL_ENTRANCE = "p";
		public const string PORTAL_EXIT = "P";
		public const string SPAWN_CLIMBER = "S";
		public const string MARMALADE = "m";
		public const string CHEST = "C";
		public const string CAMOUFLAGE = "@";
	}
}
