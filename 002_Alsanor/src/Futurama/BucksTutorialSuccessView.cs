/*
 * A write-only view for the bucks-tutorial success popup: each text property sets one TextMeshPro
 * label, and OnClose raises the onClose event that BucksTutorialSuccessMediator subscribes to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class BucksTutorialSuccessView : WireableView, IBucksTutorialSuccessView
    {
        public TextMeshProUGUI titlelabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI rememberLabel;
        public TextMeshProUGUI continueLabel;
        public TextMeshProUGUI bucksLabel;
        public TextMeshProUGUI currencyLabel;
        public Button acceptButton;

        /// <summary>
        /// Starts as an empty delegate, so invoking it with no subscribers does nothing instead of
        /// throwing.
        /// </summary>
        private System.Action _onClose = delegate{ };
        /// <summary>
        /// The explicit accessors combine into and remove from the backing delegate; removing a
        /// handler leaves the empty starting delegate in place, so _onClose never becomes null.
        /// </summary>
        public event System.Action onClose
        {
            add
            {
                _onClose = (System.Action)System.Delegate.Combine(_onClose, value);
            }
            remove
            {
                _onClose = (System.Action)System.Delegate.Remove(_onClose, value);
            }
        }

        public string titleText
        {
            set
            {
                titlelabel.text = value;
            }
        }

        public string infoText
        {
            set
            {
                infoLabel.text = value;
            }
        }

        public string rememberText
        {
            set
            {
                rememberLabel.text = value;
            }
        }

        public string continueText
        {
            set
            {
                continueLabel.text = value;
            }
        }

        public string bucksText
        {
            set
            {
                bucksLabel.text = value;
            }
        }

        public string currencyText
        {
            set
            {
                currencyLabel.text = value;
            }
        }

        /// <summary>
        /// Calls each handler added through onClose, in the order they were added.
        /// </summary>
        public void OnClose()
        {
            _onClose();
        }
    }
}
