/*
 * Log severity levels from Debug to Silent; NotSet, at 0, is the default value.
 */
namespace Dradeto.Alsanor.SDK.Logging
{
	public enum SeverityId : int
	{
		NotSet = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Silent = 5,
	}

}
