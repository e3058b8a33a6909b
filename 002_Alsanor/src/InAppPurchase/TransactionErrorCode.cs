/*
 * Transaction error kinds start at 1, so the default value 0 names no member.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum TransactionErrorCode : int
	{
		ProductNotAvailable = 1,
		PaymentNotAllowed = 2,
		ValidationError = 3,
		Unknown = 4,
	}

}
