/*
 * Unity component storing an integer index; as an auto-property it isn't serialized, so it starts
 * at 0.
 */
using UnityEngine;

public class TouchIndex : MonoBehaviour
{
    public int index { get; set; }
}
