/*
 * Sends a store receipt, with tracking data, to the backend's payment validation endpoint and
 * turns the answer into a PaymentValidationResult. Each public method builds the JSON body its
 * store expects, then passes it with the store to Validate. Validate signs the POST and maps the
 * reply's status.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;

namespace Alsanor.Services.Payment
{
	/// <summary>
	/// Asks the backend whether a store receipt is genuine and not used before.
	/// </summary>
	public class SbsPaymentValidation : ISbsPaymentValidation
	{
		private readonly SbsCore _core;

		public SbsPaymentValidation(SbsCore core)
		{
			_core = core;
		}

		public PaymentValidationResult ValidateAppStoreReceipt(string receiptInBase64, Dictionary<string, object> trackingData, string transactionId, string bundleId)
		{
			// The enum value is concatenated into the path, so its name is the last segment, e.g.
			// "/payment/validate/ios".
			return Validate(PaymentValidationStores.ios, new Dictionary<string, object>
			{
				{ "receipt", receiptInBase64 }, { "transaction_id", transactionId }, { "bundle_id", bundleId }, { "tracking", trackingData }
			});
		}

		public PaymentValidationResult ValidateGooglePlayReceipt(string receiptInBase64, string signature, Dictionary<string, object> trackingData)
		{
			// Google Play sends the receipt's signature in place of the transaction and bundle
			// ids.
			return Validate(PaymentValidationStores.google, new Dictionary<string, object>
			{
				{ "receipt", receiptInBase64 }, { "signature", signature }, { "tracking", trackingData }
			});
		}

		/// <summary>
		/// "valid", "already_validated" and "invalid" answers map to their results; anything else,
		/// an error status included, is Error.
		/// </summary>
		private PaymentValidationResult Validate(PaymentValidationStores store, Dictionary<string, object> body)
		{
			SbsResponse response = _core.Networking.SendRequest(new SbsRequest
			{
				Method = HttpMethod.POST,
				Path = "/payment/validate/" + store,
				UseSignature = true,
				Body = JSON.Serialize(body)
			});
			// A status other than 200 returns before the body is parsed.
			if (response.StatusCode != 200)
			{
				return PaymentValidationResult.Error;
			}
			switch (JSON.Deserialize(response.Body).GetString("status", null))
			{
				case "valid":
					return PaymentValidationResult.Success;
				// A receipt the backend has already seen is reported apart from Failure.
				case "already_validated":
					return PaymentValidationResult.AlreadyValidated;
				case "invalid":
					return PaymentValidationResult.Failure;
				default:
					return PaymentValidationResult.Error;
			}
		}
	}
}
