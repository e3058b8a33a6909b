/*
 * Displays boost information. The mediator sets the localized texts and the boost type, then calls
 * Refresh, which switches on the one of three fixed icons that matches the type. OnClose relays
 * the close button to subscribers of onClose.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{

    public class BoostInfoView : WireableView, IBoostInfoView
    {
        #region View object references

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI backButtonLabel;
        public GameObject[] icons;

        #endregion

        #region Private fields

        private Action _onClose;

        #endregion

        #region IBoostInfoView implementation

        public event Action onClose {
            add {
                _onClose += value;
            }
            remove {
                _onClose -= value;
            }
        }

        public string titleText {
            set {
                titleLabel.text = value;
            }
        }

        public string descriptionText {
            set {
                descriptionLabel.text = value;
            }
        }

        public string backButtonText {
            set {
                backButtonLabel.text = value;
            }
        }

        /// <summary>
        /// Write-only from outside; it is stored so that Refresh can read it later.
        /// </summary>
        public BoostType boostType
        {
            private get;
            set;
        }

        public PreGameBoostInfoMediator.ViewData[] viewData
        {
            private get;
            set;
        }

        public override void Refresh() {
            // Assumes icons are ordered drone delivery, hailstorm, tile clear. With fewer than
            // three entries nothing changes, and for any other type all three icons are hidden.
            if (icons.Length >= 3) {
                icons[0].SetActive(boostType == BoostType.SuperDroneDelivery);
                icons[1].SetActive(boostType == BoostType.Hailstorm);
                icons[2].SetActive(boostType == BoostType.TileClear);

            }
        }

        #endregion

        #region Methods to be called by action components

        public void OnClose() {
            // The backing delegate is null until a handler is added, so this relies on the
            // mediator's WireUp having run.
            _onClose();
        }

        #endregion
    }
}
