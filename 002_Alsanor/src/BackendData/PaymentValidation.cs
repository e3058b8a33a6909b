using System.Collections.Generic;
using Alsanor.Services;
using Alsanor.Services.Payment;

namespace BackendData
{
	/// <summary>
	/// Receipt validation off the calling thread, through the SBS backend.
	/// </summary>
	public static class PaymentValidation
	{
		public static Alsanor.Promises.Promise<PaymentValidationResult> ValidateGooglePlayReceiptAsync(string receiptInBase64, string signature, Dictionary<string, object> trackingData)
		{
			return Alsanor.Promises.Promise.WithAction(() => SBS.PaymentValidation.ValidateGooglePlayReceipt(receiptInBase64, signature, trackingData));
		}
	}
}
