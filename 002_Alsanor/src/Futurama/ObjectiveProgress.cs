/*
 * Tracks one objective's progress as collected versus target, along with the names it counts for.
 * Every constructor chains to the first one, which creates the list. The item overload then adds a
 * lowercased item type name, and the color overload adds one sprite id per color, so several
 * colors share one count.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class ObjectiveProgress
	{
		public ObjectiveProgress(int collected, int target)
		{
			objectives = new List<string>();
			this.collected = collected;
			this.target = target;
		}
		
		public ObjectiveProgress(int collected, int target, ItemTypeId itemType) : this(collected, target)
		{
			objectives.Add(itemType.ToString().ToLower());
		}
		
		public ObjectiveProgress(int collected, int target, IList<ColorId> colorTypes, IColors colors) : this(collected, target)
		{
			foreach (ColorId color in colorTypes)
			{
				objectives.Add(colors.GetSpriteId(color));
			}
		}
		
		/// <summary>
		/// The objectives all progress counts for. (i.e. for color objectives, multiple colors count for the same progress.)
		/// </summary>
		public IList<string> objectives { get; set; }

		public int collected { get; set; }
		public int target { get; set; }
		public string displayText { get; set; }

		public bool isComplete
		{
			// Complete once collected reaches target; a target of 0 is complete from the start.
			get { return collected >= target; }
		}
		
	}
}
