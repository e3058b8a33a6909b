/*
 * Environments; NotSet is -1, so the default value is Release, not NotSet.
 */
namespace Alsanor.Tracking.Parameters
{
	public enum Environment : int
	{
		NotSet = -1,
		Release = 0,
		CI = 1,
		Staging = 2,
		Prototype = 3,
		AdHoc = 4,
	}

}
