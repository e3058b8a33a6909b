/*
 * Reports whether a given X509 certificate counts as valid.
 */
namespace Alsanor.Services.Core.Network.SSL
{
	public interface ISbsCertificateValidator
	{
		bool IsCertificateValid(System.Security.Cryptography.X509Certificates.X509Certificate certificate);
	}

}
