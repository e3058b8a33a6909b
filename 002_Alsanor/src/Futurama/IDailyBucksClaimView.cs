/*
 * Daily bucks claim popup that raises close and claim events and is set up from cell states and an
 * amount string.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{

	public interface IDailyBucksClaimView: IWireableView
	{
		event System.Action onClose;
		event System.Action onClaim;

		string titleText { set; }
		string claimButtonText { set; }
		string infoText { set; }

		void Setup (List<DailyBuckCellView.State> cellStates, string bucksAmount);

		/// <summary>
		/// A false canClaim puts the claim button into its disabled state.
		/// </summary>
		void SetButtonState(bool canClaim);
	}
}
