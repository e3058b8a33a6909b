/*
 * Describes one scored objective: its kind (color, item, damage or score), start position, item
 * type, color, view, hitpoints, counts and fly-up timing. The static empty instance is shared and
 * starts with every property at its default.
 */
using UnityEngine;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public class ObjectiveScored
	{
		public ObjectiveScored()
		{
		}

		public static ObjectiveScored empty = new ObjectiveScored();

		public enum Type
		{
			Color,
			Item,
			Damage,
			Score
		}
		
		public Type objectiveType { get; set; }
		public Vector2<float> startPosition { get; set; }
		public ItemTypeId itemType { get; set; }
		public ColorId color { get; set; }
		public IComponentView itemView { get; set; }
		public int hitpoints { get; set; }
		public float delay { get; set; }
		public int collected { get; set;}
		public int target { get; set; }
		public bool flyUp { get; set; }
		public float objectiveFlyUpDuration { get; set; }
		public float objectiveFlyUpOffset { get; set; }
	}
}
