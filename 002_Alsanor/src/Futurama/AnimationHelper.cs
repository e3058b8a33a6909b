/*
 * Staggers animations outward from a source cell. Every entity without the Empty component at each
 * affected index gets an ItemEventsBaseDelay, and that delay grows with the entity's board
 * distance from the source index.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace Alsanor.Futurama
{
	internal class AnimationHelper : IAnimationHelper
	{
		[Inject]
		public IBoard board { get; set;}

		public void AddDelayedAnimation (int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0)
		{
			for(int i = 0, count = affectedIndices.Count; i < count; i++)
			{
				int currentIndex = affectedIndices[i];
				var entities = board.GetItemsAt(currentIndex);
				for(int j = 0, entitiesCount = entities.Count; j < entitiesCount; j++)
				{
					var entity = entities[j];
					if(!entity.HasComponent(CId.Empty))
					{
						var delay = entity.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
						// With baseDelay 0.2, animationDelay 0.1 and a distance of 3, the delay is
						// 0.2 + 3 * 0.1 = 0.5.
						delay.delay = baseDelay + board.GetDistance(index, currentIndex) * animationDelay;
					}
				}
			}
		}
	}
}
