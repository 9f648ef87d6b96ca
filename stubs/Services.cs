// Stand-ins for the outside services the game reaches: the social platform (achievements and
// leaderboard), Unity Ads, Unity IAP (a billing service: it answers unpaid), the Facebook SDK, and
// the Analytics and SceneManagement namespaces that the scripts import without calling. Each answers
// on a later frame, as the real service does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	// Keeps what is reported and shows it, in the log, when its UI is asked for.
	public static class Social
	{
		static readonly List<string> achievements = new List<string>();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
			Player.Later(() => callback(true));
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
			Player.Later(() => callback(true));
		}

		public static void ShowAchievementsUI() { Debug.Log("Achievements: " + string.Join(", ", achievements)); }

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboard: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// Every ad is ready once initialised and plays to its end; hasFill, the stand-in's own switch,
	// is there for a test to make none ready.
	public static class Advertisement
	{
		public static bool hasFill = true;
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		public static bool IsReady(string placementId) { return isInitialized && hasFill; }

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Ad shown: " + placementId);
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Player.Later(() => options.resultCallback(result));
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id } });
			return this;
		}
	}

	// The store answers unpaid: every purchase fails with PaymentDeclined. Only a test's own call
	// may set answersPaid, to see what a paid purchase does.
	public static class UnityPurchasing
	{
		public static bool answersPaid { get; set; }

		class Store : IStoreController, IExtensionProvider
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(string productId)
			{
				Product p = products.WithID(productId);
				bool paid = answersPaid;
				Player.Later(() =>
				{
					if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
					else listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
				});
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener, products = builder.products };
			Player.Later(() => listener.OnInitialized(store, store));
		}
	}
}

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	// Every share is posted.
	public static class FB
	{
		class ShareResult : IShareResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public string PostId { get; set; }
		}

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			Player.Later(() => onInitComplete());
		}

		public static void ActivateApp() { }

		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "",
			Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Shared " + contentURL);
			Player.Later(() => callback(new ShareResult { PostId = Guid.NewGuid().ToString("N") }));
		}
	}
}
