using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Tracks items of the board.
	/// </summary>
	public interface IItemCounter
	{
		/// <summary>
		/// Counts items by type string. AddItem and RemoveItem change the count for that type by
		/// one.
		/// </summary>
		Dictionary<string, int> itemCounts { get; }
		/// <summary>
		/// Indexed read for a single type. What an unknown type returns depends on the
		/// implementation.
		/// </summary>
		int this[string itemType]
		{
			get;
		}

		void AddItem(string itemType);
		void RemoveItem(string itemType);
	}
}
