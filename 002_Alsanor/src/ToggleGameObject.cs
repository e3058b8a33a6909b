using UnityEngine;
using System.Collections.Generic;

public class ToggleGameObject : MonoBehaviour {
	public List<GameObject> objectsToToggle;
	public KeyCode key;
	
	private bool visible = false;
	
	// Use this for initialization
	void Start () {
		// Caps LOD for all shaders globally, not just these objects.
		Shader.globalMaximumLOD = 150;
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(key))
		{
			// The first press activates all objects, whatever their starting state.
			visible = !visible;
			for(int i = 0 ; i <  objectsToToggle.Count ; i ++)
			{
				objectsToToggle[i].SetActive(visible);
			}
		}
	}
}
