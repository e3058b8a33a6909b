/*
 * Product query outcomes; None is 5, so the default value is InProgress.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum ProductQueryState : int
	{
		InProgress = 0,
		Success = 1,
		LessThanExpected = 2,
		PaymentIsDisabled = 3,
		Failed = 4,
		None = 5,
	}

}
