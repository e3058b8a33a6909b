/*
 * Relays activations from the boost buttons through one onActivate event and pushes state back to
 * the buttons, the bubble and the accept button. Awake subscribes Activate to every button and
 * OnDestroy removes those same handlers, so the boostButtons array must hold the same buttons
 * throughout the view's life.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Alsanor.Futurama
{
    public class BoostsView : Alsanor.Strange.Mediators.MediatableView, IBoostsView
    {
        [SerializeField]
        public BoostButtonView[] boostButtons;

        [SerializeField]
        public GameObject bubble;

        [SerializeField]
        public GameObject acceptButton;

        /// <summary>
        /// The empty default handler lets Activate raise the event even when no listener has
        /// subscribed.
        /// </summary>
        public event Action<BoostType, Vector2> onActivate = (type, pos) => { };

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < boostButtons.Length; i++)
            {
                boostButtons[i].onActivate += Activate;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            for (int i = 0; i < boostButtons.Length; i++)
            {
                boostButtons[i].onActivate -= Activate;
            }
        }

        /// <summary>
        /// Forwards a button's type and position unchanged, so listeners cannot tell which button
        /// array entry fired.
        /// </summary>
        public void Activate(BoostType type, Vector2 position)
        {
            onActivate(type, position);
        }

        public void ShowBubble(bool visible)
        {
            bubble.SetActive(visible);
        }

        public void ActivateAcceptButton(bool isActive)
        {
            acceptButton.SetActive(isActive);
        }
        
        /// <summary>
        /// Stops at the first button whose type matches; later buttons of that type do not animate,
        /// and no match does nothing.
        /// </summary>
        public void PlayBoostTubeTriggerAnimation(BoostType type)
        {
            for    (int i = 0; i < boostButtons.Length; i++)
            {
                var button = boostButtons[i];
                if(button.type == type)
                {
                    button.PlayTriggerAnimation();
                    break;
                }
            }
        }

        /// <summary>
        /// During UeberDoomlivery only SuperDroneDelivery buttons are flagged; any other event
        /// clears the flag on every button.
        /// </summary>
        public void SetEvent(EventTypeId eventId)
        {
            switch (eventId)
            {
                case EventTypeId.UeberDoomlivery:
                    foreach (var button in boostButtons)
                        button.SetEvent(button.boostType == BoostType.SuperDroneDelivery);
                    break;
                default:
                    foreach(var button in boostButtons)
                        button.SetEvent(false);
                    break;
            }
        }

        /// <summary>
        /// Buttons whose boostType has no entry in data keep their old delay, amount and free text.
        /// </summary>
        public void UpdateBoostButtons(Dictionary<BoostType, BoostButtonView.Data> data)
        {
            foreach (var boostButton in boostButtons)
            {
                if (data.ContainsKey(boostButton.boostType))
                {
                    var boostData = data[boostButton.boostType];
                    boostButton.animationDelay = boostData.delay;
                    boostButton.amount = boostData.amountText;
                    boostButton.freeText = boostData.freeText;
                    // SetState runs only when the state changes, so an unchanged state is not set
                    // again.
                    if (boostButton.currentState != boostData.newState)
                    {
                        boostButton.SetState(boostData.newState);
                    }
                }
            }
        }
    }
}
