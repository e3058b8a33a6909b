/*
 * Holds references to a photo image and its locked-state object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoFrame : MonoBehaviour
{
    public Image image;
    public GameObject lockedImage;
}
