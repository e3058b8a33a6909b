using System;
using Alsanor.Services.Authentication;
using Alsanor.Services.ConfigService;
using Alsanor.Services.Core;
using Alsanor.Services.Core.Network;
using Alsanor.Services.Core.Network.SSL;
using Alsanor.Services.Core.Storage;
using Alsanor.Services.Identity;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Payment;

namespace Alsanor.Services
{
	/// <summary>
	/// Entry point of the SBS backend client: Init once, then use the services. Before Init every
	/// service is null and the last-response values are empty.
	/// </summary>
	public static class SBS
	{
		private static SbsCore _core;
		private static SbsConfigService _configService;

		public static SbsAuthentication Authentication { get; private set; }
		public static SbsKeyValueStore KeyValueStore { get; private set; }
		public static IdentityServiceIntegration IdentityServiceIntegration { get; private set; }
		public static ISbsPaymentValidation PaymentValidation { get; private set; }

		public static SbsNetworking Networking
		{
			get { return _core == null ? null : _core.Networking as SbsNetworking; }
		}

		public static DateTime LastResponseTimestamp
		{
			get { return _core == null ? DateTime.MinValue : _core.Networking.LastResponseTimestamp; }
		}

		public static DateTime LastResponseDeviceTimeUtc
		{
			get { return _core == null ? DateTime.MinValue : _core.Networking.LastResponseDeviceTimeUtc; }
		}

		public static long LastResponseBootTime
		{
			get { return _core == null ? 0 : _core.Networking.LastResponseBootTime; }
		}

		/// <summary>
		/// Restores the credentials and entity tags kept under the persistent data path for this
		/// game id; a device seen for the first time gets new credentials.
		/// </summary>
		public static void Init(string sbsId, bool useRequestCache, string clientVersion)
		{
			SbsCore core = new SbsCore(sbsId, new SbsBasePathStorage(Alsanor.ThreadSafe.Unity3D.Paths.PersistentDataPath, new SbsFileStorage()), new SbsCertificateValidator());
			SbsCredentials stored = core.CredentialsStorage.LoadCredentials();
			if (stored != null && stored.sbs_id == sbsId)
			{
				core.Credentials = stored;
			}
			else
			{
				core.CredentialsStorage.SaveCredentials(core.Credentials);
			}
			core.ETags.Load();
			SbsNetworking networking = (SbsNetworking)core.Networking;
			networking.UseRequestCache = useRequestCache;
			Utilities.Log.Info("SBS - client " + clientVersion + " of " + sbsId + " using " + networking.BaseUrl);

			_core = core;
			_configService = null;
			Authentication = new SbsAuthentication(core);
			KeyValueStore = new SbsKeyValueStore(core);
			IdentityServiceIntegration = new IdentityServiceIntegration(core);
			PaymentValidation = new SbsPaymentValidation(core);
		}

		public static SbsConfigService GetConfigService()
		{
			if (_configService == null && _core != null)
			{
				_configService = new SbsConfigService(_core);
			}
			return _configService;
		}

		/// <summary>
		/// Forgets cached answers and the versions writes are based on, so the next write of each
		/// bucket merges with what the server holds.
		/// </summary>
		public static void ClearRequestCache()
		{
			if (_core != null)
			{
				Networking.RequestCache.Clear();
				_core.ETags.Delete();
			}
		}
	}
}
