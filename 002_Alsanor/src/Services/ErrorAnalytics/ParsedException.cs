using System.Collections.Generic;

namespace Alsanor.Services.ErrorAnalytics
{
	/// <summary>
	/// An exception taken apart for a report; updaters may add meta data before it is sent.
	/// </summary>
	public class ParsedException
	{
		public string Name;
		public string Message;
		public string StackTrace;
		public Dictionary<string, string> MetaData = new Dictionary<string, string>();
	}
}
