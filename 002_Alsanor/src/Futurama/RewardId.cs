/*
 * Kinds of reward a player can be given, from boosters and cards to cash, lives and unlimited
 * items; None, at 0, is the default value.
 */
namespace Alsanor.Futurama
{
	public enum RewardId : int
	{
		None = 0,
		Spheroboom = 1,
		Doomlivery = 2,
		Cash = 3,
		UnlimitedLives = 4,
		FishyMeal = 5,
		Lives = 6,
		CardCommon = 7,
		CardUncommon = 8,
		CardRare = 9,
		CardVeryRare = 10,
		CardLegendary = 11,
		Superslurm = 12,
		RegularPack = 13,
		PremiumPack = 14,
		BoosterPack = 15,
		FreeCashSpin = 16,
		Doomba = 17,
		UnlimitedFishyMeal = 18,
		UnlimitedSuperSlerm = 19,
		UnlimitedCompulseez = 20,
	}

}
