// Stand-in for Entitas: a matcher for entities that hold every one of its component ids.
using System.Linq;

namespace Entitas
{
	/// <summary>
	/// Keeps its ids sorted and without repeats, so two matchers over the same set give the same key.
	/// </summary>
	public class AllOfEntityMatcher
	{
		public AllOfEntityMatcher(int[] indices)
		{
			this.indices = indices.Distinct().OrderBy(i => i).ToArray();
		}

		public int[] indices { get; private set; }

		public bool Matches(Entity entity)
		{
			return entity.HasComponents(indices);
		}
	}
}
