/*
 * Sizes and positions a background panel behind a row of navigation items. Setup finds the
 * leftmost and rightmost anchored x among the items and takes their span plus the first item's
 * width and xPadding as the panel width. It then anchors the panel at half the parent's size,
 * shifted by xOffset and yOffset. The items array needs at least one entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicNavigationBackground : MonoBehaviour
{
  public float yOffset = 15f;
  public float xOffset = -10f;
  public float xPadding = 20f;

  public void Setup (ComicNavigationItem[] items)
  {
    var firstItemPos = items[0].GetComponent<RectTransform> ().anchoredPosition;
    var leftMargin = firstItemPos.x;
    // Starting at 0 means that when every item sits left of zero, the right edge stays 0.
    var rightMargin = 0f;

    foreach (var item in items)
    {
      if (item.GetComponent<RectTransform> ().anchoredPosition.x <= leftMargin)
      {
        leftMargin = item.GetComponent<RectTransform> ().anchoredPosition.x;
      }

      if (item.GetComponent<RectTransform> ().anchoredPosition.x >= rightMargin)
      {
        rightMargin = item.GetComponent<RectTransform> ().anchoredPosition.x;
      }
    }

    var rectTransform = GetComponent<RectTransform> ();
    var parentRect = transform.parent.GetComponent<RectTransform> ();
    var widthWithoutItemSize = rightMargin - leftMargin;
    var widthWithItemSize = widthWithoutItemSize + items[0].GetComponent<RectTransform> ().sizeDelta.x;

    rectTransform.anchoredPosition = new Vector2 ((parentRect.sizeDelta.x / 2f) + xOffset, -((parentRect.sizeDelta.y / 2f) + yOffset));
    rectTransform.sizeDelta = new Vector2 (widthWithItemSize + xPadding, rectTransform.sizeDelta.y);
  }
}
