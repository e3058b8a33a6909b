/*
 * A payload string paired with its format version, both readable and writable.
 */
namespace Alsanor.Services.Core.Data
{
	public interface ISbsData
	{
		string Data { get; set; }
		int FormatVersion { get; set; }
	}

}
