/*
 * Hook that receives a ParsedException so that it can be updated.
 */
namespace Alsanor.Services.ErrorAnalytics
{
	public interface IParsedExceptionUpdater
	{
		void UpdateParsedException(ParsedException parsedException);
	}

}
