/*
 * Describes a cluster as member indices plus an int and a float connection amount; memberIndices
 * starts as an empty list, so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class GemCluster
    {
    	public GemCluster()
    	{
    		memberIndices = new List<int>();
    	}

    	public int amountConnections { get; set; }
    	public float amountExtraConnections { get; set; }
    	public List<int> memberIndices { get; set; }
    }
}
