/*
 * Eight const layer names: fields, items, covers, tutorial, colors, hitpoints, types and options.
 */
namespace Alsanor.Futurama
{
	public class ConfigLayerId
	{
		public const string FIELDS = "fields";
		public const string ITEMS = "items";
		public const string COVERS = "covers";
		public const string TUTORIAL = "tutorial";
		public const string COLORS = "colors";
		public const string HITPOINTS = "hitpoints";
		public const string TYPES = "types";
		public const string OPTIONS = "options";
	}
}
