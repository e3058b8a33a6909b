namespace Alsanor.Services.KeyValueStore
{
	/// <summary>
	/// Writes a bucket of the current user; on a version conflict the merge handler decides what is
	/// written.
	/// </summary>
	public interface ISbsKeyValueStore
	{
		Promises.Promise<bool> WriteJsonToBucketAsync(string bucketName, string jsonData, int formatVersion, SbsMergeHandler mergeHandler);
	}
}
