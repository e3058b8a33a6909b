namespace Alsanor.Services.Authentication
{
	/// <summary>
	/// The ids the backend knows this player by; user_id is null until authenticated.
	/// </summary>
	public class UserContext
	{
		public string user_id;
		public string device_id;
	}
}
