// Stand-in for Entitas: asks whether any entity of a list (the layers of a board cell) holds an id.
using System.Collections.Generic;

namespace Entitas
{
	/// <summary>
	/// Helpers on lists of entities.
	/// </summary>
	public static class EntityListExtensions
	{
		/// <summary>
		/// True if at least one entity of the list holds the component id.
		/// </summary>
		public static bool HasComponent(this IList<Entity> entities, int index)
		{
			foreach (Entity entity in entities)
			{
				if (entity.HasComponent(index))
				{
					return true;
				}
			}
			return false;
		}
	}
}
