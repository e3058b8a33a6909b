using UnityEngine;

public class AnimateUVCoordinates : MonoBehaviour {
	public float u_Speed;
	public float v_Speed;
	private Renderer render;
	private Vector2 _offset;
	// Use this for initialization
	void Start () {
		render = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Wraps to one tile: time 10.5 at speed 0.3 gives 3.15, so the offset is 0.15.
		_offset.x = (Time.time*u_Speed)%1;
		_offset.y = (Time.time*v_Speed)%1;
		render.material.SetTextureOffset("_MainTex", _offset);
	}
}
