/*
 * Why a purchase failed, ranging from purchasing being unavailable to a server-side validation
 * failure to retry later; 0 is PurchasingUnavailable.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum PurchaseFailureReason : int
	{
		PurchasingUnavailable = 0,
		ExistingPurchasePending = 1,
		ProductUnavailable = 2,
		SignatureInvalid = 3,
		UserCancelled = 4,
		PaymentDeclined = 5,
		UnknownTransaction = 6,
		Unknown = 7,
		ServerSideValidationFailedTryAgainLater = 8,
	}

}
