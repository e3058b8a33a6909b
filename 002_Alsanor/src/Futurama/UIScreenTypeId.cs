/*
 * Which UI system a screen uses; None, at 0, means it is unset.
 */
namespace Alsanor.Futurama
{
	public enum UIScreenTypeId : int
	{
		None = 0,
		GameObject = 1,
		NGUI = 2,
		UGUI = 3,
	}

}
