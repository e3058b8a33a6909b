/*
 * Item types that can spawn on the board, covering plain items, combined specials, blockers,
 * ingredients, keys and drones; Normal, at 0, is the default value.
 */
namespace Alsanor.Futurama
{
	public enum SpawningItemType : int
	{
		Normal = 0,
		Bullet = 1,
		Bomb = 2,
		Rainbow = 3,
		BulletStar = 4,
		BulletBomb = 5,
		DoubleBomb = 6,
		RainBomb = 7,
		RainBullet = 8,
		DoubleRainbow = 9,
		Layered = 10,
		IronLayered = 11,
		Cage = 12,
		Viral = 13,
		Dirt = 14,
		Spider = 15,
		Climber = 16,
		CannonGem = 17,
		Ingredient1 = 18,
		Ingredient2 = 19,
		Ingredient3 = 20,
		AttackDrone = 21,
		Key = 22,
		Marmalade = 23,
		BombDrone = 24,
		CamouflageKey = 25,
	}

}
