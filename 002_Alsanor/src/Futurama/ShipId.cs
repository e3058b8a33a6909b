/*
 * Identifies ship styles; Default, at 0, is the value an unset field holds.
 */
namespace Alsanor.Futurama
{
	public enum ShipId : int
	{
		Default = 0,
		FireFight = 1,
		YellowSubmarine = 2,
		HotRod = 3,
		Pink = 4,
		Mafia = 5,
		Airplane = 6,
		Omicronian = 7,
		Black = 8,
		Startrek = 9,
		Mystery = 10,
		Golden = 11,
		Martian = 12,
		New = 13,
		Nibbler = 14,
	}

}
