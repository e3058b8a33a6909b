/*
 * Slide-in banner for a single feed entry. Show fills the standard or system panel and runs a
 * DOTween sequence: it waits, slides the banner to shownY, holds for the given duration and slides
 * back to hiddenY. It then hides the swipe panel and raises onShowCompleted. Hide jumps that
 * sequence to its end. A horizontal drag past a threshold flings the swipe panel off screen.
 */
using DG.Tweening;
using System;
using Tacticsoft;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Core.Localization;
using Alsanor.Strange.Views;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	
	public class TwitcherNotificationView : MediatableView, IDragHandler
	{
		const float TWEEN_DURATION = 0.5f;
        const float SWIPE_OUT_THRESHOLD = 50f;
        const float SWIPE_OUT_TARGET_X = 3000f;
        const float SWIPE_OUT_DURATION = 1f;

		public SpriteLibrary fakeFriendsImageLibrary;
		public GameObject standardPanel;
		public GameObject systemPanel;
        public Image profilePicture;
        public TMPro.TextMeshProUGUI nameLabel;
		public TMPro.TextMeshProUGUI standardTextContentLabel;
		public TMPro.TextMeshProUGUI systemTextContentLabel;
        public Transform tweenTransform;
		public Transform swipeOutPanel;

		public float shownY;
		public float hiddenY;

		public event Action onShowCompleted = () => { };
        public event Action onTapped = () => { };

        Sequence _sequence;
        bool _swipped_out;

        protected override void Awake()
        {
            // Stays hidden until the first Show, so nothing is visible or draggable before a
            // notification arrives.
            swipeOutPanel.gameObject.SetActive(false);
        }

		public void Show(TwitchViewData itemData, float showDuration)
		{
            swipeOutPanel.gameObject.SetActive(true);
			standardPanel.SetActive(itemData.style == TwitchViewStyle.Standard);
			systemPanel.SetActive(itemData.style == TwitchViewStyle.System);

            profilePicture.sprite = fakeFriendsImageLibrary.GetSpriteByName(itemData.author);
            nameLabel.text = itemData.realName + " <size=40><#a0a0a0>@"+ itemData.twitcherName +"</color></size>";
            if (itemData.style == TwitchViewStyle.Standard)
                standardTextContentLabel.text = itemData.text;
            else
                systemTextContentLabel.text = itemData.text;
		
            // Clears any earlier swipe offset and starts from the hidden position.
            swipeOutPanel.localPosition = Vector3.zero;
            tweenTransform.localPosition = new Vector3 (tweenTransform.localPosition.x, this.hiddenY);
			// A running sequence is killed, so a new notification restarts the timeline instead of
			// running alongside the old one.
			if (_sequence != null)
				_sequence.Kill();
			_sequence = DOTween.Sequence();
            // Timeline: 1 s delay, 0.5 s slide in, the showDuration hold, then 0.5 s slide out. A
            // 5 s duration gives 7 s in total.
            _sequence.AppendInterval(1);
            _sequence.Append (tweenTransform.DOLocalMoveY (this.shownY, TWEEN_DURATION));
            _sequence.AppendInterval (showDuration);
			_sequence.Append(tweenTransform.DOLocalMoveY(this.hiddenY, TWEEN_DURATION));
			_sequence.OnComplete(() => OnShowCompleted());
			_sequence.Play();
            _swipped_out = false;
		}

		public void Hide()
		{
			// Completing jumps to the end, so the banner lands at hiddenY and the OnComplete
			// callback runs at once.
			_sequence.Complete();
		}

		public void OnTapped()
		{
			this.onTapped();
		}

		void OnShowCompleted()
        {
            swipeOutPanel.gameObject.SetActive(false);
			this.onShowCompleted();
		}

        public void OnDrag(PointerEventData eventData)
        {
            // Tracking stops after a fling until the next Show clears the flag.
            if(_swipped_out == false){
                Vector2 currentPos = eventData.position;
                // The offset is measured from where the press started, not from the last frame.
                // Example: a press at x=400 dragged to x=340 gives -60, which is past the
                // threshold of 50, so the panel flies to -3000 over one second.
                float deltaX = currentPos.x - eventData.pressPosition.x;

                swipeOutPanel.localPosition = new Vector2(deltaX, swipeOutPanel.localPosition.y);
                if (Math.Abs(deltaX) > SWIPE_OUT_THRESHOLD)
                {
                    swipeOutPanel.DOLocalMoveX(Math.Sign(deltaX) * SWIPE_OUT_TARGET_X, SWIPE_OUT_DURATION).Play();
                    _swipped_out = true;
                }
            }
        }
	}
}
