using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Payload: the return value that receives the rigged match's indices (empty when none could be
	/// made), the candidate indices, the allowed colors and the match length.
	/// </summary>
	public class CreateMatchSignal : Signal<ReturnValue<List<int>>, List<int>, List<ColorId>, int>
	{}
}
