/*
 * At startup, makes the camera render objects through the replacement shader, selected by tag.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ReplaceShader : MonoBehaviour 
{
	public Shader replacementShader;
	public string replacementTag;
	
	void Start () 
	{
		GetComponent<Camera>().SetReplacementShader (replacementShader, replacementTag);
	}
}
