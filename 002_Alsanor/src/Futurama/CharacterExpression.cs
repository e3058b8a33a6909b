/*
 * Const string ids for a character's default expression and its start, win and lose screen
 * expressions.
 */
namespace Alsanor.Futurama
{
	public class CharacterExpression
	{
		public const string DEFAULT = "default_1";
		public const string START_SCREEN = "CompanionStartScreen_1";
		public const string WIN_SCREEN = "CompanionWinScreen_1";
		public const string LOSE_SCREEN = "CompanionLoseScreen_1";
	}
}
