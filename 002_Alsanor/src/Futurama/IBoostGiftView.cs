/*
 * Boost gift popup with a continue event and set-only title, texts, type and amount.
 */
namespace Alsanor.Futurama
{
	public interface IBoostGiftView : IWireableView
	{
		event System.Action onContinue;

		string title { set; }
		string subtitle { set; }
		string info { set; }
		string buttonText { set; }
		BoostType type { set; }
		string amount { set; }
	}
}
