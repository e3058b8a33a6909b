/*
 * Copies the bend amount into a global shader int once, on Awake.
 */
using UnityEngine;

public class WorldMapBending : MonoBehaviour {
	
	[Range(-30,30)]
	public int _BendAmount;
	
	void Awake () {
		Shader.SetGlobalInt("_BendAmount",_BendAmount);
	}
}
