/*
 * StrangeIoC signal passing a GemCluster list together with FindGemClusters.Options.
 */
namespace Alsanor.Futurama
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	public class FindGemClustersSignal : Signal<List<GemCluster>, FindGemClusters.Options>
	{}
}
