namespace Alsanor.Futurama
{
	/// <summary>
	/// Id conflict data repersents the part of the savedata that will be overwritten due to wrong identity conflicts.
	/// </summary>
	public class IdConflictData
	{
		/// <summary>
		/// New global level index of the player.
		/// </summary>
		public int newIdGlobalLevelIndex { get; set; }
	}
}
