namespace Alsanor.ThreadSafe
{
	/// <summary>
	/// Achievement ids as reported to the platform, one pair per world, e.g. BeatenWorld(2) is
	/// "beaten_world_2".
	/// </summary>
	public static class AchievementID
	{
		/// <summary>
		/// Every level of the world is beaten.
		/// </summary>
		public static string BeatenWorld(int worldIndex)
		{
			return "beaten_world_" + worldIndex;
		}

		/// <summary>
		/// Every star of the world is collected.
		/// </summary>
		public static string MasteryWorld(int worldIndex)
		{
			return "mastery_world_" + worldIndex;
		}
	}
}
