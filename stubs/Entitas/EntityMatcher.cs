// Stand-in for Entitas: builds the matcher that selects entities holding all of some component ids.
namespace Entitas
{
	/// <summary>
	/// Factory for matchers.
	/// </summary>
	public static class EntityMatcher
	{
		public static AllOfEntityMatcher AllOf(int[] indices)
		{
			return new AllOfEntityMatcher(indices);
		}
	}
}
