/*
 * Stores for payment validation, named ios and google, with ios as the default.
 */
namespace Alsanor.Services.Payment
{
	public enum PaymentValidationStores : int
	{
		ios = 0,
		google = 1,
	}

}
