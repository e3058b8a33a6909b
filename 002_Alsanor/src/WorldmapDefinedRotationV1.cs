/*
 * Spins the object about rotationVector at a speed picked once in Awake between _speedMin and
 * _speedMax, pausing while no camera sees its renderer.
 */
using UnityEngine;

public class WorldmapDefinedRotationV1 : MonoBehaviour {

	public Vector3 rotationVector  ;
	private float speed;
	public float _speedMin= 1f;
	public float _speedMax = 3f;
	
	void Awake () {
		speed = Random.Range(_speedMin, _speedMax);
	}
	
	
	void Update () {
		transform.Rotate(rotationVector, 1*speed*Time.deltaTime % (360));
	}

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        this.enabled = false;
    }
}
