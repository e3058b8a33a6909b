/*
 * View that raises next and previous events and redraws from a string key.
 */
namespace Alsanor.Futurama
{
	public interface IBarkSelectorView : IWireableView
	{
		event System.Action onNext;
		event System.Action onPrevious;

		void Refresh(string key);
	}
}
