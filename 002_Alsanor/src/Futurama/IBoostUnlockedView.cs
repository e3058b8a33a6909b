/*
 * Boost unlocked popup with a continue event and set-only texts and boost type.
 */
namespace Alsanor.Futurama
{
	public interface IBoostUnlockedView : IWireableView
	{
		event System.Action onContinue;

		string title { set; }
		string subtitle { set; }
		string info { set; }
		string buttonText { set; }
		BoostType type { set; }
	}
}
