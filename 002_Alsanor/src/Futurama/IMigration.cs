/*
 * A data migration tagged with a version and applied to ISbsData.
 */
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
	public interface IMigration
	{
		int version { get; set; }
		void Migrate(ISbsData sbsData);
	}
}
