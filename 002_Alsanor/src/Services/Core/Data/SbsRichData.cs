namespace Alsanor.Services.Core.Data
{
	/// <summary>
	/// Plain holder of a data string and the format version it was written in.
	/// </summary>
	public class SbsRichData : ISbsData
	{
		public string Data { get; set; }
		public int FormatVersion { get; set; }

		public SbsRichData(string data, int formatVersion)
		{
			Data = data;
			FormatVersion = formatVersion;
		}
	}
}
