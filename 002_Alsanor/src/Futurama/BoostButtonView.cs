/*
 * A Unity component for one boost button. It shows exactly one state container at a time and plays
 * the tube's skeleton animations. SetState(State) picks the matching StateVO from stateSetups, and
 * the private overload records the state and plays the opening clip when the button leaves Locked.
 * Activate forwards a tap as onActivate, with the boost type and this button's world position.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Alsanor.Futurama
{
	public class BoostButtonView : MonoBehaviour
	{
        public enum State
        {
            Locked,
            Free,
            Buy,
            Available,
            Deactivated,
            Tutorial
        }

        [Serializable]
        public class StateVO
        {
            public State state;
            public GameObject buttonStateContainer;
        }

		public class Data
		{
			public string freeText;
			public string amountText;
			public State newState;
			public bool animated;
			public float delay;
		}

        public BoostType type;
		public StateVO[] stateSetups;

		public TextMeshProUGUI amountLabel;
		public TextMeshProUGUI freeLabel;

		public Button button;

		public GameObject eventBackgroundAviable;
		public GameObject eventBackgroundBuy;


		/// <summary>
		/// Starts with an empty handler, so Activate can raise the event even when nobody has
		/// subscribed.
		/// </summary>
		public event Action<BoostType, Vector2> onActivate = (BoostType type, Vector2 pos) => {};

        public float animationDelay { get; set; }

        public State currentState { get; set; }

        public BoostType boostType
        {
        	get
        	{
        		return type;
        	}
        }

		public string amount
		{
			set
			{
				amountLabel.text = value;
			}
		}

		public string freeText
		{
			set
			{
				freeLabel.text = value;
			}
		}

        void Awake()
        {
        	// currentState starts at its default, Locked, so this first call shows the locked
        	// container without playing the opening clip.
        	SetState(State.Locked);
        }

		public void Activate()
		{
			onActivate(boostType, transform.position);
		}

        public void PlayTriggerAnimation() 
        {
            // Plays the activation clip once on track 0, then queues the looping idle clip to
            // follow it with no extra delay.
            tube.state.SetAnimation(0, ANIMATION_ID_ACTIVATE, false);
            tube.state.AddAnimation(0, ANIMATION_ID_IDLE, true, 0);
        }

        public void SetEvent(bool active)
        {
            if(eventBackgroundAviable != null)
            {
                eventBackgroundAviable.SetActive(active);
            }
            if(eventBackgroundBuy != null)
            {
                eventBackgroundBuy.SetActive(active);
            }
        }

        void SetState(StateVO newState)
        {
            // Only a move out of Locked plays the close-to-open clip. Changes between the other
            // states just record the new value.
            if (currentState == State.Locked && newState.state != State.Locked)
            {
                tube.state.SetAnimation(0, ANIMATION_ID_CLOSE_TO_OPEN, false);
                tube.state.AddAnimation(0, ANIMATION_ID_IDLE, true, 0);
            }

            currentState = newState.state;
        }

		public void SetState(State newState)
		{
			// set all states in the setup container inactive
            StateVO stateVO = null;
            // Every container is hidden first. If several setups share newState, the last one in
            // the array wins.
            foreach (var stateSetup in stateSetups)
            {
                stateSetup.buttonStateContainer.SetActive(false);
                if (stateSetup.state == newState)
                {
                    stateVO = stateSetup;
                }
            }

            if (stateVO != null)
            {
                stateVO.buttonStateContainer.SetActive(true);
                SetState(stateVO);
            }
            else
            {
                // When no setup matches, every container stays hidden and currentState keeps its
                // previous value.
                Log.Warning("COULD NOT FIND VALUE OBJECT FOR STATE " + newState + " AND BOOST " + type +"!", String.Empty);
            }
		}
        private const string ANIMATION_ID_ACTIVATE = "Tube_Activation";
        private const string ANIMATION_ID_IDLE = "Tube_Idle";
        private const string ANIMATION_ID_CLOSE_TO_OPEN = "Tube_CLosed_to_Open";

        public SkeletonAnimation tube;
        State _currentState;

	}
}
