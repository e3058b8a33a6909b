/*
 * Internal outcome of Google Play validation: error, invalid or valid.
 */
namespace Alsanor.Services.Identity
{
	internal enum GooglePlayValidationResult : int
	{
		Error = 0,
		Invalid = 1,
		Valid = 2,
	}

}
