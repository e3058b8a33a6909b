/*
 * Declares scheduling of a delayed animation for an index and its affected indices; baseDelay
 * defaults to 0.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IAnimationHelper 
	{
		void AddDelayedAnimation(int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0f);
	}
}
