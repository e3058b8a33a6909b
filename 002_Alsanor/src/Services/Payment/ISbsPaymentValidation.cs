/*
 * Validates store receipts: the App Store check takes a transaction id and a bundle id, the Google
 * Play check takes a signature, and both take tracking data and return a PaymentValidationResult.
 */
using System.Collections.Generic;

namespace Alsanor.Services.Payment
{
	public interface ISbsPaymentValidation
	{
		PaymentValidationResult ValidateAppStoreReceipt(string receiptInBase64, Dictionary<string, object> trackingData, string transactionId, string bundleId);
		PaymentValidationResult ValidateGooglePlayReceipt(string receiptInBase64, string signature, Dictionary<string, object> trackingData);
	}

}
