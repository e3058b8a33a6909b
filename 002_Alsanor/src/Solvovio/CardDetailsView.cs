/*
 * Shows three card slots (left, centre, right) in a draggable view and forwards its button presses
 * as events. Awake creates one card view per slot, and SetupCard fills or hides a slot, so Awake
 * must run first. A swap plays a left or right animation and changes the slots' draw order,
 * putting the incoming side slot on top and then, after swapDelay, the centre slot again.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
	public class CardDetailsView : DragableView, ICardDetailsView
	{
		#region variables

		private const string SWAP_LEFT_ANIMATION	= "SwapCardsLeft";
		private const string SWAP_RIGHT_ANIMATION	= "SwapCardsRight";

		private const float OFFSET_X = 100f;

		public GameObject cardPrefab;
		public GameObject[] cardContainers;
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI buttonLabel;
		public GameObject recommendPackContainer;
		public GameObject recommendPack001;
		public GameObject recommendPack002;

		public Animation swapCardsAnimation;

		private CardView[]	_cardViews;

		/// <summary>
		/// The empty default handlers let the On* methods raise these events even when nothing has
		/// subscribed.
		/// </summary>
		public event Action onClose = () => { } ;
		public event Action onAddCards = () => { };
		public event Action onGoLeft = () => { };
		public event Action onGoRight = () => { };


		public float 				swapDelay	= 0.1f;		

		#endregion

		#region properties

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string buttonLabelText
		{
			set { buttonLabel.text = value; }
		}

		#endregion

		#region lifecycle

		private void Awake()
		{
			// Exactly three slots, so cardContainers needs at least three entries.
			_cardViews = new CardView[3];

			for( int i = 0; i < 3; i++ )
			{
				GameObject card = cardPrefab.CreateChildObjectFromPrefab( cardContainers[i] );
				// Puts the new card first among its container's children, so it draws behind them.
				card.transform.SetAsFirstSibling();
				_cardViews[i] = card.GetComponent<CardView>();
			}

			// The centre slot draws above both side slots.
			cardContainers[1].transform.SetAsLastSibling();
		}

		#endregion

		#region public
		
		public void SetupCard( int index, CardView.ViewData viewData )
		{
			// Null data hides the slot and leaves its card view unchanged.
			if( viewData == null )
			{
				cardContainers[index].SetActive( false );
			}
			else
			{
				cardContainers[index].SetActive( true );
				_cardViews[index].Setup( viewData );

				if( index == 1 )
				{
					// Only the centre slot shows pack badges; values other than 1 or 2 hide the
					// container and both badges.
					recommendPackContainer.SetActive( viewData.recommendCardPack == 1 || viewData.recommendCardPack == 2 );
					recommendPack001.SetActive( viewData.recommendCardPack == 1 );
					recommendPack002.SetActive( viewData.recommendCardPack == 2 );
				}
			}
		}

		#endregion

		#region animation / coroutines

		public void AnimateSwap( int direction )
		{
			// A direction of zero plays the left animation.
			swapCardsAnimation.Play( direction <= 0 ? SWAP_LEFT_ANIMATION : SWAP_RIGHT_ANIMATION );

			// Stops any earlier reorder so its delayed step cannot undo this one.
			StopAllCoroutines();
			StartCoroutine( SwapOrderRoutine( direction ) );
		}
		
		IEnumerator SwapOrderRoutine( int direction )
		{
			// Moving right raises slot 0; zero or negative raises slot 2.
			if( direction > 0 )
			{
				cardContainers[0].transform.SetAsLastSibling();
			}
			else
			{
				cardContainers[2].transform.SetAsLastSibling();
			}

			yield return new WaitForSeconds( swapDelay );

			cardContainers[1].transform.SetAsLastSibling();
		}

		#endregion

		#region ui methods

		public void OnClose()
		{
			onClose();
		}

		public void OnAddCards()
		{
			onAddCards();
		}

		public override void OnGoLeft()
		{
			onGoLeft();
		}

		public override void OnGoRight()
		{
			onGoRight();
		}

		#endregion
	}
}
