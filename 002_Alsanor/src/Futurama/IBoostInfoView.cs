/*
 * Boost info popup with a close event and set-only texts and boost type.
 */
namespace Alsanor.Futurama
{
	public interface IBoostInfoView : IWireableView
	{
		event System.Action onClose;
		string titleText { set; }
		string descriptionText { set; }
		string backButtonText { set; }
		BoostType boostType { set; }
	}
}
