/*
 * Unity view for the identity conflict screen: four text labels and two button entry points. The
 * text properties are write-only and set the label text directly, and OnChooseCurrentId and
 * OnChooseNewId forward presses to the actions the mediator assigns.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class IdentityConflictView : WireableView, IIdentityConflictView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI chooseCurrentLabel;
        public TextMeshProUGUI chooseNewLabel;

        /// <summary>
        /// Invoked without a null check, so both must be assigned before a press; the mediator
        /// replaces them with no-op lambdas at teardown.
        /// </summary>
        public Action chooseCurrentId { get; set; }
        public Action chooseNewId { get; set; }

        public string titleText
        {
            set
            {
                titleLabel.text = value;
            }
        }

        public string infoText
        {
            set
            {
                infoLabel.text = value;
            }
        }

        public string chooseCurrentText
        {
            set
            {
                chooseCurrentLabel.text = value;
            }
        }

        public string chooseNewText
        {
            set
            {
                chooseNewLabel.text = value;
            }
        }

        public void OnChooseCurrentId()
        {
            // Calls whatever action the mediator assigned, wrapped or no-op.
            chooseCurrentId();
        }

        public void OnChooseNewId()
        {
            chooseNewId();
        }
    }
}
