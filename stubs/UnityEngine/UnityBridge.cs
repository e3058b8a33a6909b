// Stand-in for the Google Play store's Java bridge (com.alsanor.androidstore.UnityBridge), reached through AndroidJavaClass: no product is found and no purchase is paid, unless a test offered one; it answers through UnitySendMessage on the store's game object.
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace com.alsanor.androidstore
{
	/// <summary>
	/// The Java side of GooglePlayStore. It answers Initialize with ProductsLoaded and MakePurchase with
	/// PaymentSucceeded or TransactionFailed, sent by name to the game object Initialize named, on the next frame.
	/// </summary>
	public static class UnityBridge
	{
		public const string CLASS_NAME = "com.alsanor.androidstore.UnityBridge";

		/// <summary>GooglePlayStore.QueryState's Java constants.</summary>
		private const int NOT_INITIALIZED = -1;
		private const int SUCCESS = 1;
		private const int LESS_THAN_EXPECTED = 2;

		private static string _gameObjectName;
		private static int _queryState = NOT_INITIALIZED;
		private static string _lastPurchaseSignature;
		private static string _testProductId;
		private static string _testProductJson;
		private static string _testPurchaseJson;
		private static string _testSignature;

		/// <summary>
		/// For tests only: product queries find this product (Google Play's product details JSON), and its next
		/// purchase is paid, answered with that purchase JSON and signature.
		/// </summary>
		public static void OfferTestPurchase(string productJson, string purchaseJson, string signature)
		{
			_testProductId = JsonDocument.Parse(productJson).RootElement.GetProperty("productId").GetString();
			_testProductJson = productJson;
			_testPurchaseJson = purchaseJson;
			_testSignature = signature;
		}

		/// <summary>The Java class's static methods that GooglePlayStore calls.</summary>
		internal static object CallStatic(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "Initialize":
					Initialize((string[])args[0], (string)args[1]);
					return null;
				case "GetProductQueryState":
					return _queryState;
				case "GetProductData":
					return (string)args[0] == _testProductId ? _testProductJson : null;
				case "MakePurchase":
					MakePurchase((string)args[0]);
					return null;
				case "GetLastPurchaseSignature":
					return _lastPurchaseSignature;
				case "ConsumePurchase":
					// The purchase was used up when it was paid.
					return null;
			}
			throw AndroidJavaObject.NotAvailable(CLASS_NAME + "." + methodName);
		}

		/// <summary>
		/// Queries the store: only the product a test offered is found, so the query ends in LessThanExpected with
		/// the ids found (none here), or Success if that was all it asked for.
		/// </summary>
		private static void Initialize(string[] productIds, string gameObjectName)
		{
			_gameObjectName = gameObjectName;
			bool found = Array.IndexOf(productIds, _testProductId) >= 0;
			_queryState = productIds.Length == (found ? 1 : 0) ? SUCCESS : LESS_THAN_EXPECTED;
			UnitySendMessage("ProductsLoaded", found ? _testProductId : string.Empty);
		}

		/// <summary>Nothing is paid here: a purchase fails, unless a test offered it.</summary>
		private static void MakePurchase(string productId)
		{
			if (productId != _testProductId || _testPurchaseJson == null)
			{
				UnitySendMessage("TransactionFailed", productId);
				return;
			}
			_lastPurchaseSignature = _testSignature;
			UnitySendMessage("PaymentSucceeded", _testPurchaseJson);
			_testProductId = _testProductJson = _testPurchaseJson = _testSignature = null;
		}

		/// <summary>Calls the method on the scripts of the named game object on the next frame, as the engine does.</summary>
		private static void UnitySendMessage(string methodName, string message)
		{
			string gameObjectName = _gameObjectName;
			PlayerLoop.nativeMessages.Add(() =>
			{
				var go = GameObject.Find(gameObjectName);
				if (go == null)
				{
					Debug.LogError("UnitySendMessage: object " + gameObjectName + " not found");
					return;
				}
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
					Messages.Send(mb, methodName, message);
			});
		}
	}
}
