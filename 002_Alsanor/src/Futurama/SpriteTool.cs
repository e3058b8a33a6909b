namespace Alsanor.Futurama
{
	/// <summary>
	/// Builds the sprite names of board items: the item type, then the colour when it has one, then
	/// the hitpoints when above one, e.g. "gem_red" or "crate_3".
	/// </summary>
	public class SpriteTool
	{
		public string GetSpriteId(ItemTypeId type, ColorId color, int hitpoints)
		{
			string id = type.ToString().ToLowerInvariant();
			if (color != ColorId.None)
			{
				id += "_" + color.ToString().ToLowerInvariant();
			}
			if (hitpoints > 1)
			{
				id += "_" + hitpoints;
			}
			return id;
		}

		public string GetSpriteId(AcceptHailstormBoost.HailstormHitData.AffectedItem item)
		{
			return GetSpriteId(item.itemType, item.color, item.hitpoints);
		}

		/// <summary>
		/// Colour objectives fly up as the colour's sprite, score and damage objectives as their
		/// own icons.
		/// </summary>
		public string GetSpriteId(ObjectiveScored objective)
		{
			switch (objective.objectiveType)
			{
				case ObjectiveScored.Type.Color:
					return objective.color.ToString().ToLowerInvariant();
				case ObjectiveScored.Type.Item:
					return GetSpriteId(objective.itemType, objective.color, objective.hitpoints);
				default:
					return objective.objectiveType.ToString().ToLowerInvariant();
			}
		}
	}
}
