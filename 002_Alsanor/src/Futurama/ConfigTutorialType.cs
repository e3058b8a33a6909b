/*
 * Tutorial cell codes: "O" for cover, "X" for blocker and "-" for empty, the same dash as
 * ConfigCoverType.EMPTY.
 */
namespace Alsanor.Futurama
{
	public class ConfigTutorialType
	{
		public const string COVER = "O";
		public const string BLOCKER = "X";
		public const string EMPTY = "-";
	}
}
