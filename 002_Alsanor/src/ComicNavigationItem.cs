/*
 * Displays a progress value by filling an assigned UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicNavigationItem : MonoBehaviour
{
    public Image foregroundImage;

    public void SetProgress(float normalisedValue)
    {
        // Skips silently when no image is assigned.
        if (foregroundImage != null)
        {
            foregroundImage.fillAmount = normalisedValue;
        }
    }
}
