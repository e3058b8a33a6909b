/*
 * Prompt to enable or disable the story, with set-only texts and buttons that unlock after a
 * delay.
 */
namespace Alsanor.Futurama
{
	public interface IDisableStoryView : IWireableView
	{
		event System.Action onEnableStory;
		event System.Action onDisableStory;

		string titleText { set; }
		string captionText { set; }
		string enableStoryButtonText { set; }
		string disableStoryButtonText { set; }

		void EnableButtonsAfter(float delay);
	}
}
