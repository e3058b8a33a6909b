/*
 * Contract for the Facebook login popup: write-only setters for six display texts and a single
 * close event, with nothing readable back.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IFacebookLoginPopupView : IWireableView, IMediatableView
	{
		event Action onClose;
		string titleText{ set; }
		string desciptionText{ set; }
		string infoText{ set; }
		string currencyAmountText { set; }
		string currencyFreeText { set; }
		string shipFreeText { set; }
	}
}
