/*
 * Bobs the object along a sine wave around its starting local position, pausing while it is
 * off-screen.
 */
using UnityEngine;

public class WorldmapHoveringV1 : MonoBehaviour {

    private Vector3 origin;

    public float height = 1f;
    [Range(0.1f, 10f)]
    public float speed = 1f;

    private Vector3 movementVector = Vector3.zero;

    void Start()
    {
        origin = transform.localPosition;
    }

    void Update()
    {
        // With speed 1 and height 1, it makes one cycle per second and peaks 1 unit up at 0.25 s.
        // Time.time sets the phase, so motion jumps rather than resumes after re-enabling.
        movementVector.y = Mathf.Sin(Time.time * Mathf.PI * 2.0f * speed) * height;
        transform.localPosition = origin + movementVector;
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
