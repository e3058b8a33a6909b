/*
 * Builds the daily bucks day grid and forwards button presses. Setup clears the grid and creates
 * one cell per given state from the prefab, numbered from 1, each showing the same amount. The
 * claim button swaps between its default and a disabled material. OnClaim and OnClose are public
 * entry points that raise the matching events, which start as empty delegates.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class DailyBucksClaimView : WireableView, IDailyBucksClaimView
    {
        public DailyBuckCellView cellPrefab;
        public Transform grid;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI claimButtonLabel;
        public TextMeshProUGUI infoLabel;
        public Image claimButtonImage;
        public Material disabledButtonMaterial;

        public event Action onClose = () => { };
        public event Action onClaim = () => { };

        public string titleText {
            set { titleLabel.text = value; }
        }

        public string claimButtonText {
            set { claimButtonLabel.text = value; }
        }

        public string infoText {
            set { infoLabel.text = value; }
        }

        public void Setup(List<DailyBuckCellView.State> cellStates, string bucksAmount)
        {
            // Clearing first makes repeated Setup calls, such as the refresh after a claim,
            // replace the cells rather than add to them.
            grid.RemoveAllChildren();

            int count = cellStates.Count;

            for (int i = 0; i < count; i++)
            {
                GameObject cell = ViewUtilitites.CreateChildObjectFromPrefab(cellPrefab.gameObject, grid.gameObject);
                DailyBuckCellView view = cell.GetComponent<DailyBuckCellView>();
                view.SetState(cellStates[i]);
                // Cell labels are 1-based while the state list is 0-based, so the state at index 0
                // shows as day "1".
                view.cellIndex = (i + 1).ToString();
                view.bucksAmount = bucksAmount;
            }
        }

        public void SetButtonState(bool canClaim)
        {
            // A null material makes the Image use its default. This only changes the look; OnClaim
            // still raises the event, and the mediator repeats its own check.
            claimButtonImage.material = canClaim ? null : disabledButtonMaterial;
        }

        public void OnClaim()
        {
            onClaim();
        }

        public void OnClose()
        {
            onClose();
        }
    }
}
