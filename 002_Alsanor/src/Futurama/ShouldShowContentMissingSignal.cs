using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Should show content missing.
	/// Determines if content missing button should be show
	/// Will set prompted to true.
	/// </summary>
	public class ShouldShowContentMissingSignal : Signal<int, bool, ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>>
	{
	}
}
