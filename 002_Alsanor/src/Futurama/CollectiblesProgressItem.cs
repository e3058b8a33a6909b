/*
 * One segment of a collection progress bar: it scales its background and fill widths, toggles its
 * card marker, and shows the fill either instantly full or empty, or animated from empty to full
 * over one second as a coroutine the caller can yield on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Alsanor.Futurama
{
    public class CollectiblesProgressItem : MonoBehaviour
    {
        private const float FILL_DURATION = 1.0f;

        public CollectiblesProgressCardView cardView;

        public GameObject fillContainer;
        public GameObject backgroundContainer;

        public GameObject doubleCardsEventIcon;

        public void SetWidthScaleFactor(float widthScaleFactor)
        {
            Vector2 size = backgroundContainer.GetComponent<RectTransform>().sizeDelta;
            // Multiplies the current width, so calling this twice applies the factor twice, e.g.
            // 0.5 then 0.5 leaves a quarter.
            backgroundContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);

            size = fillContainer.GetComponent<RectTransform>().sizeDelta;
            fillContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);
        }

        public void SetCardActive(bool active)
        {
            cardView.gameObject.SetActive(active);
        }

        public void SetProgressComplete(bool isComplete)
        {
            Image fill = fillContainer.GetComponent<Image>();
            fill.fillAmount = isComplete ? 1.0f : 0.0f;
        }

        public IEnumerator DoAnimateProgress()
        {
            Image fill = fillContainer.GetComponent<Image>();
            fill.fillAmount = 0.0f;
            Tweener tween = fill.DOFillAmount(1.0f, FILL_DURATION);
            tween.Play();
            // Yielding on the tween resumes the enclosing coroutine only once the fill has reached
            // 1.
            yield return tween.WaitForCompletion();
        }
    }
}
