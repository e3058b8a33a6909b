namespace Alsanor.Solvovio
{
	/// <summary>
	/// The ad-funded spin wheel. It has the diamond wheel's layout and behaviour; only its tracking
	/// type differs.
	/// </summary>
	public class AdSpinView : DiamondWheelView, ISpinView
	{
		public new string trackingType
		{
			get { return "ad_wheel"; }
		}
	}
}
