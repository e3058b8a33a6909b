/*
 * Shared format strings; badge numbers pad to two digits, so 3 gives medal-small03.
 */
namespace Alsanor.Futurama
{
	public class TextSnippets
	{
		public const string X_OF_Y = "{0}/{1}";

		public const string BADGE_SMALL = "medal-small{0:00}";
		public const string BADGE_BIG = "medal-big{0:00}";
	}
}
