/*
 * Finds the largest connection count among a list of gem clusters, optionally adding each
 * cluster's extra connections to its base count before comparing.
 */
using System;
using System.Collections.Generic;


namespace Alsanor.Futurama
{
	public class AdaptiveColorSpawning : IAdaptiveColorSpawning
	{		
		public int connectionsStart { get; set; }

		public int connectionsAll { get; set; }

		#region IAdaptiveColorSpawning implementation

		public int GetMaxConnections(List<GemCluster> gemClusters, bool useExtraConnections = false)
		{
			// Starts at zero, so an empty list yields 0; e.g. clusters with 3 and 2+2 extra give 3
			// without extras and 4 with them.
			int maxConnections = 0;
			for(int i = 0, count = gemClusters.Count; i < count; i++)
			{
				GemCluster gemCluster = gemClusters[i];
				maxConnections = Math.Max(
						maxConnections,
						gemCluster.amountConnections + (int)(useExtraConnections ? gemCluster.amountExtraConnections : 0)
					);
			}
			return maxConnections;
		}

		#endregion
	}
}
