/*
 * Holds the widgets of the boost tutorial success screen: one container per supported boost type,
 * five text labels set through write-only properties, and a close event. SetLayout hides every
 * container and then shows the one matching the boost. OnClose raises onClose for the mediator
 * that subscribed to it.
 */
using System;
using TMPro;
using Alsanor.Strange.UI.Canvas;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama {
    public class PreGameBoostsTutorialSuccessView : WireableView, IPreGameBoostsTutorialSuccessView {

        public GameObject superDroneBulletsContainer;
        public GameObject preChargeCompanionContainer;
        public GameObject colorSortContainer;
        public GameObject hailStormContainer;
        public GameObject superDroneDeliveryContainer;
        public GameObject tileClearContainer;
    
        public TextMeshProUGUI titlelabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI rememberLabel;
        public TextMeshProUGUI continueLabel;
        public TextMeshProUGUI bucksLabel;
        public Button acceptButton;

        /// <summary>
        /// Starting with an empty delegate lets onClose() run without a null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action onClose = delegate {};

        /// <summary>
        /// The text properties are setter-only and write straight to their labels, so nothing reads
        /// the shown strings back.
        /// </summary>
        public string titleText {
            set { 
                titlelabel.text = value;
            }
        }

        public string infoText {
            set {
                infoLabel.text = value;
            }
        }

        public string rememberText {
            set {
                rememberLabel.text = value;
            }
        }

        public string continueText {
            set {
                continueLabel.text = value;
            }
        }

        public string bucksText {
            set {
                bucksLabel.text = value;
            }
        }

        public void SetLayout(BoostType type) {
            // All six containers are hidden first, so a screen reused for another boost never
            // shows two illustrations.
            superDroneBulletsContainer.SetActive(false);
            preChargeCompanionContainer.SetActive(false);
            colorSortContainer.SetActive(false);
            hailStormContainer.SetActive(false);
            superDroneDeliveryContainer.SetActive(false);
            tileClearContainer.SetActive(false);

            switch(type){
                case BoostType.SuperDroneBulletBombRainbow:
                    superDroneBulletsContainer.SetActive(true);
                    break;

                case BoostType.PrechargeCompanion :
                    preChargeCompanionContainer.SetActive(true);
                    break;

                case BoostType.ColorSort:
                    colorSortContainer.SetActive(true);
                    break;

                case BoostType.Hailstorm:
                    hailStormContainer.SetActive(true);
                    break;

                case BoostType.TileClear:
                    tileClearContainer.SetActive(true);
                    break;

                case BoostType.SuperDroneDelivery:
                    superDroneDeliveryContainer.SetActive(true);
                    break;

                // An unknown type leaves every container hidden and only logs a warning.
                default:
                    Log.Warning("Unsupported boost type in Pre Game Boost Tutorial: " + type, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Raises onClose, which reaches the mediator's OnClose while it is wired up.
        /// </summary>
        public void OnClose()
        {
           onClose();
        }
    }
}
