using UnityEngine;
using TMPro;

[ExecuteInEditMode()]
[RequireComponent(typeof(TextMeshPro))]
public class TMP_ColorAnimated : MonoBehaviour
{
    public TextMeshPro text;
    public Color color;

    // Update is called once per frame
    void Update()
    {
        // Also runs in edit mode, so the colour shows without entering play mode.
        text.color = color;
    }
}
