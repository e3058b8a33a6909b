/*
 * Shows credits one page at a time on a page view found under the scene object tagged "Credits".
 * Setup must run first, since it looks up that page component and blanks its title and text.
 * StartCredits stores the two lists and starts a coroutine that shows each title and text pair for
 * a fixed time, then raises onCreditsFinished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class CreditsView : WireableView, ICreditsView
    {

        public CreditPageView creditPage;
        
        private List<string> _titleTexts;
        private List<string> _captionTexts;
		
        /// <summary>
        /// Starts as an empty delegate, so raising it needs no null check even with no subscribers.
        /// </summary>
        public event Action onCreditsFinished = () => {};

        public void Setup()
        {
            GameObject credits = GameObject.FindWithTag("Credits");
            creditPage = credits.GetComponentInChildren<CreditPageView>();
            creditPage.title = string.Empty;
            creditPage.text = string.Empty;
        }
        
        public void StartCredits(float timePerPage, List<string> titles, List<string> texts){
            _titleTexts = titles;
            _captionTexts = texts;
            
            StartCoroutine(ShowPagesRoutine(timePerPage));
        }

        private System.Collections.IEnumerator ShowPagesRoutine(float timePerPage)
        {
            // Credits start with a one frame delay
            yield return null;
            
            // The titles list sets the page count, and the texts list is read at the same index,
            // so it needs at least as many entries.
            for (int i = 0; i < _titleTexts.Count; i++)
            {
                creditPage.title = _titleTexts[i];
                creditPage.text = _captionTexts[i];

                // Let the credits pass by
                yield return new WaitForSeconds(timePerPage);
            }

            // Raised only after the last page's wait ends: three pages at 5 seconds each reach
            // here about 15 seconds plus one frame after StartCredits.
            onCreditsFinished();
        }
    }
}
