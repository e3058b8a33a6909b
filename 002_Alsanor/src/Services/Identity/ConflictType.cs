/*
 * Three pairings of old versus new identity and state in a conflict.
 */
namespace Alsanor.Services.Identity
{
	public enum ConflictType : int
	{
		OldIdStateVsNewIdState = 0,
		OldIdStateVsNewId = 1,
		OldStateVsNewIdState = 2,
	}

}
