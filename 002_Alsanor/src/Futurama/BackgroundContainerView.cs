/*
 * Moves and rescales the background RectTransform when the screen orientation changes. Portrait
 * uses a small vertical offset at normal scale. Every other orientation uses a shifted layout
 * enlarged 1.25 times.
 */
using UnityEngine;

namespace Alsanor.Futurama
{

    public class BackgroundContainerView : WireableView, IBackgroundContainerView
    {
        public RectTransform backgroundView;

        private ScreenOrientation _currentScreenOrientation;

        public void SetOrientation (ScreenOrientation newOrientation)
        {
            // Skips the work when the new orientation equals the stored one.
            if (newOrientation == _currentScreenOrientation)
            {
                return;
            }

            if(newOrientation == ScreenOrientation.Portrait)
            {
                backgroundView.anchoredPosition = new Vector2 (0f, 125f);
                backgroundView.localScale = Vector3.one;
                return;
            }

            // Any orientation other than Portrait, including landscape variants, ends up here.
            backgroundView.anchoredPosition = new Vector2 (400f, 140f);
            backgroundView.localScale = new Vector3(1.25f, 1.25f, 1.25f);
        }
    }
}
