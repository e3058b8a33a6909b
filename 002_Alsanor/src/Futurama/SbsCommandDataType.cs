/*
 * Command kinds that add to, set or reset player values such as currency, lives, cards, boosters
 * and progress.
 */
namespace Alsanor.Futurama
{
	public enum SbsCommandDataType : int
	{
		AddCurrency = 0,
		SetCurrency = 1,
		AddLives = 2,
		SetLives = 3,
		SetCompanionChargeMultiplier = 4,
		UnlockLevel = 5,
		ResetPlayerProgress = 6,
		AddUnlimitedLives = 7,
		AddBoosters = 8,
		AddCard = 9,
		ResetPlayer = 10,
	}

}
