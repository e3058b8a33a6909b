/*
 * Collected and required counts, with a read-only float progress value.
 */
namespace Alsanor.Futurama
{
	public interface IObjectiveProgress
	{
		int amountCollected { get; set; }
		int amountRequired { get; set; }
		float progress { get; }
	}
}
