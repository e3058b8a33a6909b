/*
 * Builds a backend client's parts from one underlying storage. A signed view keyed by the fixed
 * hashing key backs the ETags, and a second signed view keyed by the sbs id backs credential
 * persistence. The credentials, signing handler, certificate validator and a networking object
 * that receives this core complete the set. The parameterless constructor uses file storage under
 * the persistent data path, a null id and the default validator.
 */
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Network.SSL;
using Alsanor.Services.Core.Storage;
using static Alsanor.ThreadSafe.Unity3D;

namespace Alsanor.Services.Core
{
	public class SbsCore
	{
		public const string HASHING_KEY = "HASHING_KEY_PLACEHOLDER";

		public SbsCredentials Credentials { get; set; }
		public ISbsNetworking Networking { get; set; }
		public ISbsStorage SignedStorage { get; set; }
		public SbsCredentialsStorage CredentialsStorage { get; set; }
		public SbsEtags ETags { get; set; }
		public SbsSigningHandler SigningHandler { get; set; }
		public ISbsCertificateValidator CertificateValidator { get; set; }
		public string UniqueDeviceId { get; set; }

		public SbsCore(string sbsId, ISbsStorage storage, ISbsCertificateValidator certificateValidator)
		{
			SignedStorage = new SbsSignedStorage(storage, HASHING_KEY);
			CertificateValidator = certificateValidator;
			Credentials = new SbsCredentials(sbsId);
			SigningHandler = new SbsSigningHandler();
			ETags = new SbsEtags(SignedStorage);
			CredentialsStorage = new SbsCredentialsStorage(new SbsSignedStorage(storage, sbsId));

			Networking = new SbsNetworking(this);
			// Replaces the process-wide callback, so every HTTPS request in the process is checked
			// by this validator, and must also pass the TLS chain and policy checks.
			System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None && certificateValidator.IsCertificateValid(certificate);
		}

		public SbsCore()
			: this(null, new SbsBasePathStorage(Paths.PersistentDataPath, new SbsFileStorage()), new SbsCertificateValidator()) { }

		public void UpdateUserId(string userId)
		{
			// Any change of id, including to or from null, deletes the stored ETags. The same id
			// keeps them, and the credentials are saved either way.
			if (userId != Credentials.user_id)
			{
				ETags.Delete();
			}
			Credentials.user_id = userId;
			CredentialsStorage.SaveCredentials(Credentials);
		}

		public bool AreCredentialsSet()
		{
			// All five fields must be non-null, so an empty string still counts as set.
			return !(Credentials == null || Credentials.sbs_id == null || Credentials.device_id == null || Credentials.password == null || Credentials.user_id == null);
		}
	}
}
