/*
 * Whether a processed purchase is Complete or still Pending; Complete is the default.
 */
namespace Alsanor.Services.InAppPurchase
{
	public enum PurchaseProcessingResult : int
	{
		Complete = 0,
		Pending = 1,
	}

}
