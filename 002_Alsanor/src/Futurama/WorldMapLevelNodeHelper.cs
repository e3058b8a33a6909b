/*
 * An empty component marked to run in the editor as well as in play mode.
 */
using UnityEngine;

namespace Alsanor.Futurama {
	[ExecuteInEditMode]
	public class WorldMapLevelNodeHelper : MonoBehaviour {
	}
}
