/*
 * Builds and animates a segmented jackpot bar. Setup creates one JackpotProgressItem per required
 * spin and fills the segments already earned. DoAnimateProgress later fills the next segment and
 * can empty all of them on reset. The spin counts and the animate flag are kept in fields, so a
 * call without data reuses the values from Setup or the previous call.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class JackpotProgressView:MonoBehaviour
    {
        /// <summary>
        /// The whole bar spans this many times jackpotItemProgressWidth, divided evenly among the
        /// segments.
        /// </summary>
        const float DEFAULT_AMOUNT_PROGRESS_STEPS = 10.5f;
        
        public float jackpotItemProgressWidth;
        
        public GameObject jackpotProgressItemPrefab;
        
        public GameObject jackpotProgressContainer;
        
        public TextMeshProUGUI jackpotLabel;

        public AdSpinEventLabelView eventLabel;

        public class JackpotViewData
        {
            public int jackpotSpins;

            public int totalNumberJackpotSpins;
            
            public RectTransform jackpotTarget;
            
            public Settings.AdSpin.Prize jackpotPrize;

            public int jackPotPrizeIndex;

            public string jackpotQuantity;

            public bool animate;

            public bool reset;
        }
        
        List<JackpotProgressItem> _progressItems;

        int _jackpotSpins;

        Coroutine _updateTextCoroutine;
        
        bool _animate;

        int _totalNumberJackpotSpins;

        public bool debug;

        /// <summary>
        /// With width 20 and 7 spins, each segment is widened by 10.5/7 = 1.5, spaced 20/7*10.5 =
        /// 30 apart and offset by (1.5-1)/2*20 = 5, giving x = 5, 35, 65 and so on. With animate
        /// set, segments below jackpotSpins-1 are filled, otherwise those below jackpotSpins; with
        /// 3 spins that fills 2 or 3 segments.
        /// </summary>
        public void Setup(JackpotViewData data, bool eventActive)
        {
            if (data == null)
            {
                Log.Error("JACKPOT PROGRESS : MISSING VIEW DATA");
                return;
            }
            
            _progressItems = new List<JackpotProgressItem>();

            _jackpotSpins = data.jackpotSpins;

            _animate = data.animate;
            
            _totalNumberJackpotSpins = data.totalNumberJackpotSpins;

            eventLabel.gameObject.SetActive(eventActive);
            
            for (int i = 0; i < _totalNumberJackpotSpins; i++)
            {
                var gameObject = Instantiate(jackpotProgressItemPrefab);
                var rectTransform = gameObject.GetComponent<RectTransform>();
                rectTransform.SetParent(jackpotProgressContainer.transform);
                rectTransform.localScale = Vector3.one;
                
                var offset = (DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberJackpotSpins - 1) / 2 * jackpotItemProgressWidth;
                rectTransform.anchoredPosition = new Vector3(
                    (jackpotItemProgressWidth / _totalNumberJackpotSpins) * DEFAULT_AMOUNT_PROGRESS_STEPS * i  + offset, 0, 0);

                var progressItem = gameObject.GetComponent<JackpotProgressItem>();
                
                _progressItems.Add(progressItem);
               
                if (_animate)
                {
                    progressItem.SetProgressComplete(data.jackpotSpins > i + 1);
                }
                else
                {
                    progressItem.SetProgressComplete(data.jackpotSpins > i);
                }

                progressItem.SetWidthScaleFactor(DEFAULT_AMOUNT_PROGRESS_STEPS / _totalNumberJackpotSpins);
            }
        }

        /// <summary>
        /// Data, when given, replaces the stored counts first. The segment at index jackpotSpins
        /// animates only if animate is set and that index exists, so 10 segments with 10 spins
        /// animates nothing. Reset is read only from data; it stops each segment's coroutines and
        /// empties every segment.
        /// </summary>
        public IEnumerator DoAnimateProgress(JackpotViewData data = null)
        {
            if (data != null)
            {
                _jackpotSpins = data.jackpotSpins;
                _totalNumberJackpotSpins = data.totalNumberJackpotSpins;
                _animate = data.animate;
            }

            if (_animate && _jackpotSpins < _progressItems.Count)
            {
                yield return _progressItems[_jackpotSpins].DoAnimateProgress();
            }

            if (data != null && data.reset)
            {
                foreach (var progressItem in _progressItems)
                {
                    progressItem.StopAllCoroutines();
                    progressItem.SetProgressComplete(false);
                }
            }
        }
    }
}
