using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using strange.extensions.injector.api;
using Xunit;

namespace Alsanor.Tests
{
	/// <summary>
	/// The SBS client against the server stand-in over HTTP on loopback, as the game's services call it:
	/// the user's data bucket and receipt validation.
	/// </summary>
	public class SbsTests : SceneServices
	{
		private readonly SbsCoreService _core;

		public SbsTests()
		{
			// As LoadingHandler.Awake sets up, with this test's own server folder and secure storage.
			SbsServer.LocalSbsServer.DataDirectory = Path.Combine(_dir, "server");
			Utils.StoragePaths.SecureStoragePath = _dir;
			ThreadSafe.Unity3D.Init();
			Promises.MainThreadDispatcher.Init();
			SBS.Init(ServiceConstant.sbsGameId, true, "1.12.0");
			_core = _services.AddComponent<SbsCoreService>();
			RunUntil(() => _core.state == AuthState.Authenticated);
		}

		/// <summary>Runs frames until done, while the client's requests run on worker threads.</summary>
		private static void RunUntil(Func<bool> done)
		{
			var end = DateTime.UtcNow.AddSeconds(10);
			while (!done())
			{
				Assert.True(DateTime.UtcNow < end, "timed out");
				UnityEngine.PlayerLoop.RunFrame(1f / 60f);
				Thread.Sleep(1);
			}
		}

		/// <summary>The headless app context.</summary>
		private IInjectionBinder App()
		{
			var app = HeadlessApp.Start(0);
			// The headless services put the secure storage in the engine's data folder.
			Utils.StoragePaths.SecureStoragePath = _dir;
			return app;
		}

		/// <summary>A service of the Services object, bound as BindServices binds it.</summary>
		private T Bind<TInterface, T>(IInjectionBinder app) where T : UnityEngine.MonoBehaviour, TInterface
		{
			var service = _services.AddComponent<T>();
			app.Bind<TInterface>().ToValue(service);
			return service;
		}

		private static string Scores(params int[] world0)
		{
			var user = new User();
			for (int level = 0; level < world0.Length; level++)
			{
				user.SetScore(0, level, world0[level]);
			}
			return JSON.Serialize(user.ExportToNetwork());
		}

		private static List<int> ScoresOf(string userData)
		{
			var user = new User();
			user.UpdateNetwork(JSON.Deserialize(userData));
			return user.levelScores[0];
		}

		/// <summary>The user's bucket as the server holds it now.</summary>
		private static SbsReadResult Read()
		{
			SbsReadResult read = default(SbsReadResult);
			bool done = false;
			SBS.KeyValueStore.ReadFromBucketAsync("userData", null, 30).QueueOnMainThread(result =>
			{
				read = result;
				done = true;
			});
			RunUntil(() => done);
			return read;
		}

		[Fact]
		public void ABucketIsWrittenReadBackAndAStaleWriteIsMergedByTheGamesHandler()
		{
			var userData = _services.AddComponent<UserDataService>();
			// Start, which takes the client from SBS, runs with the next frame.
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);

			userData.SynchronizeWithNetwork(JSON.Deserialize(Scores(100, 0)));
			RunUntil(() => userData.state == ServiceState.NewETagAvailable);
			string first = userData.eTag;
			var written = Read();
			Assert.Equal(new[] { 100, 0 }, ScoresOf(written.Data.Data));
			Assert.Equal(first, written.ETag);

			// Without an etag of its own the write is based on the one the client kept.
			userData.SynchronizeWithNetwork(JSON.Deserialize(Scores(40, 300)));
			RunUntil(() => userData.eTag != first);

			// Based on the first version: refused, merged level by level with the server's, written on top.
			userData.SynchronizeWithNetwork(JSON.Deserialize(Scores(100, 0, 7)), first);
			RunUntil(() => userData.data != null);
			var stored = Read();
			Assert.Equal(new[] { 100, 300, 7 }, ScoresOf(stored.Data.Data));
			Assert.Equal(UserDataService.FORMAT_VERSION, stored.Data.FormatVersion);
			Assert.Equal(new[] { 100, 300, 7 }, ScoresOf(JSON.Serialize(userData.data)));
			Assert.Equal(stored.ETag, userData.eTag);
		}

		[Fact]
		public void OfflineAWriteIsNotSentOrFailsAndTheServiceIsIdleAgain()
		{
			var userData = _services.AddComponent<UserDataService>();
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);

			// While signing in again nothing is sent.
			_core.Reset();
			userData.SynchronizeWithNetwork(JSON.Deserialize(Scores(100)));
			Assert.Equal(ServiceState.Idle, userData.state);

			// Signed in, but the backend cannot be reached.
			RunUntil(() => _core.state == AuthState.Authenticated);
			string baseUrl = SBS.Networking.BaseUrl;
			SBS.Networking.BaseUrl = "http://127.0.0.1:1/sbs";
			userData.SynchronizeWithNetwork(JSON.Deserialize(Scores(100)));
			Assert.Equal(ServiceState.WaitingForServer, userData.state);
			RunUntil(() => userData.state == ServiceState.Idle);
			Assert.Null(userData.eTag);

			SBS.Networking.BaseUrl = baseUrl;
			Assert.Null(Read().Data);
		}

		[Fact]
		public void WithNoConfigsCachedOrBundledTheStartStillAsksTheServer()
		{
			var configs = _services.AddComponent<ConfigService>();
			configs.fetchConfigFromServer = true;
			// Start runs with the next frame: neither read finds a config here, and the fetch goes out all the same.
			UnityEngine.PlayerLoop.RunFrame(1f / 60f);
			Assert.Equal(ServiceState.WaitingForServer, configs.state);
			RunUntil(() => configs.state != ServiceState.WaitingForServer);
		}

		[Fact]
		public void APurchaseTheStoreOrTheServerRefusesGrantsNothing()
		{
			var app = App();
			var tracking = Bind<ITrackingService, TrackingService>(app);
			var payment = Bind<IPaymentService, PaymentService>(app);
			var purchaseFinished = app.GetInstance<PurchaseFinishedSignal>();
			payment.paymentServiceStatusChangedSignal = app.GetInstance<PaymentServiceStatusChangedSignal>();
			payment.purchaseFinishedSignal = purchaseFinished;
			// Set in the scene: the characters a store's price text may keep.
			payment.supportedCharacterAsset = new UnityEngine.TextAsset();
			var finished = new List<PaymentService.PurchaseResult>();
			purchaseFinished.AddListener((result, productId) => finished.Add(result));
			var user = app.GetInstance<IUser>();
			int currency = user.currency;
			var shop = app.GetInstance<IShop>();

			payment.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
			RunUntil(() => !payment.paymentsDisabled);
			// The store finds none of the products, so it sells nothing.
			payment.Buy(shop.GetBundleByProductId("currency_small"));
			Assert.Equal(new[] { PaymentService.PurchaseResult.Failed }, finished);

			// A payment the store takes (a test's own) still needs the server to accept its receipt.
			com.alsanor.androidstore.UnityBridge.OfferTestPurchase("{\"productId\":\"currency_small\",\"title\":\"Bucks\",\"description\":\"\","
				+ "\"price\":\"$0.99\",\"price_amount_micros\":990000,\"price_currency_code\":\"USD\"}", "{\"productId\":\"currency_small\",\"orderId\":\"GPA.1\"}", "signature");
			payment.RequestProductInfo(new List<ShopBundle>(shop.shopBundles.Values));
			RunUntil(() => payment.hasProductDetails);
			payment.Buy(shop.GetBundleByProductId("currency_small"));
			RunUntil(() => finished.Count > 1);

			Assert.Equal(new[] { PaymentService.PurchaseResult.Failed, PaymentService.PurchaseResult.Failed }, finished);
			Assert.Equal(currency, user.currency);
			Assert.Null(payment.bundleToPurchase);
			Assert.False(tracking.playerIsPayer);
		}
	}
}
