using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Keeps the user data JSON on disk and syncs it with the backend bucket. data and eTag hold
	/// the last answer of the server, and state tells whether it is new; read them under dataLock.
	/// </summary>
	public interface IUserDataService
	{
		ServiceState state { get; set; }
		JSONNode data { get; }
		string eTag { get; }
		object dataLock { get; }

		/// <summary>
		/// Returns the saved data migrated to the current format, or null when nothing is saved.
		/// </summary>
		JSONNode LoadFromDisk();
		void WriteToDisk(JSONNode data);
		void SynchronizeWithNetwork(JSONNode data, string etag = null);
	}
}
