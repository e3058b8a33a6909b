/*
 * Accepts only a non-null certificate whose validity window contains the current moment; NotBefore
 * and NotAfter are local times, matching DateTime.Now.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Alsanor.Services.Core.Network.SSL
{
	/// <summary>
	/// Accepts a certificate only inside its validity period.
	/// </summary>
	public class SbsCertificateValidator : ISbsCertificateValidator
	{
		public bool IsCertificateValid(X509Certificate certificate)
		{
			if (certificate == null)
			{
				return false;
			}
			X509Certificate2 certificate2 = new X509Certificate2(certificate);
			DateTime now = DateTime.Now;
			return certificate2.NotBefore <= now && now <= certificate2.NotAfter;
		}
	}
}
