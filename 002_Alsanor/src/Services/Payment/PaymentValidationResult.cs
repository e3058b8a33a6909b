/*
 * Validation outcomes; AlreadyValidated is kept separate from Success and Failure.
 */
namespace Alsanor.Services.Payment
{
	public enum PaymentValidationResult : int
	{
		Success = 0,
		Failure = 1,
		Error = 2,
		AlreadyValidated = 3,
	}

}
