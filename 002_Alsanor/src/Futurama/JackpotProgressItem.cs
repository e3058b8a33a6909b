/*
 * One segment of the jackpot progress bar. Its fill Image's fillAmount is set straight to full or
 * empty, or a coroutine tweens it from 0 to 1 over FILL_DURATION seconds, and callers can yield on
 * that coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Alsanor.Futurama
{
    public class JackpotProgressItem:MonoBehaviour
    {
        const float FILL_DURATION = 1f;

        public GameObject fillContainer;
        
        public GameObject backgroundContainer;

        /// <summary>
        /// Multiplies the current widths, so repeated calls compound: a 100-wide item with factor
        /// 1.05 becomes 105, then 110.25.
        /// </summary>
        public void SetWidthScaleFactor(float widthScaleFactor)
        {
            var size = backgroundContainer.GetComponent<RectTransform>().sizeDelta;
            backgroundContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);
                
            size = fillContainer.GetComponent<RectTransform>().sizeDelta;
            fillContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);
        }

        public void SetProgressComplete(bool isComplete)
        {
            var fill = fillContainer.GetComponent<Image>();
            fill.fillAmount = isComplete ? 1.0f : 0.0f;
        }

        public IEnumerator DoAnimateProgress()
        {
            var fill = fillContainer.GetComponent<Image>();
            fill.fillAmount = 0.0f;

            var tween = fill.DOFillAmount(1.0f, FILL_DURATION);
            tween.Play();
            
            yield return tween.WaitForCompletion();
        }
    }
}
