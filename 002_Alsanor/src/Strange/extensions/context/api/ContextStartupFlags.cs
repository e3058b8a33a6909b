/*
 * Flag set in which AUTOMATIC (0) means no flags, and both manual flags together give 3.
 */
namespace strange.extensions.context.api
{
	[System.FlagsAttribute]
	public enum ContextStartupFlags : int
	{
		AUTOMATIC = 0,
		MANUAL_MAPPING = 1,
		MANUAL_LAUNCH = 2,
	}

}
