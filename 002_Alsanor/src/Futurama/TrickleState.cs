/*
 * Internal two-state switch: look for a blocker or look for trickling.
 */
namespace Alsanor.Futurama
{
	internal enum TrickleState : int
	{
		LookForBlocker = 0,
		LookForTrickling = 1,
	}

}
