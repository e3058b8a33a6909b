/*
 * HTTP request methods; GET, at 0, is the default value.
 */
namespace Alsanor.Services.Core.Network
{
	public enum HttpMethod : int
	{
		GET = 0,
		POST = 1,
		PUT = 2,
		HEAD = 3,
		DELETE = 4,
	}

}
