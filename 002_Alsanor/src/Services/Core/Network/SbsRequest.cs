namespace Alsanor.Services.Core.Network
{
	/// <summary>
	/// One call to the backend. ETag, when set, is sent as the version the write is based on;
	/// otherwise the stored tag for Path is used.
	/// </summary>
	public class SbsRequest
	{
		public HttpMethod Method { get; set; }
		public string Path { get; set; }
		public string Query { get; set; }
		public string Body { get; set; }
		public string ETag { get; set; }
		public bool UseSignature { get; set; }
		public string Signature { get; set; }
	}
}
