/*
 * Reasons a round ends in a loss; None, at 0, is the default value.
 */
namespace Alsanor.Futurama
{
	public enum LossReasonId : int
	{
		None = 0,
		OutOfMoves = 1,
		ClimberReachedTop = 2,
		NoMovePossible = 3,
		OutOfHitpoints = 4,
		Quit = 5,
	}

}
