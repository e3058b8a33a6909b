/*
 * Internal constants for error metadata; MetaKeyOverflowError is MetaPrefix followed by
 * "overflow_error", so it begins with the same prefix.
 */
namespace Alsanor.Services.ErrorAnalytics
{
	internal static class Constants
	{
		public const string MetaPrefix = "__SDK_EA_";
		public const string MetaKeyOverflowError = "__SDK_EA_overflow_error";
		public const int MaxMetaDataSize = 1500;
		public const int MaxParseableExceptionLogSize = 200;
		public const string UserMetaDataObjectsKey = "SerializedObjects";
	}

}
