// Stand-in for Easy Mobile (EasyMobile): an ad network and an app store are not rebuilt here.
// Ads are ready and "play" by printing a line; the store answers every purchase unpaid.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace EasyMobile
{
	public enum BannerAdPosition {
		Top,
		Bottom,
	}

	public enum InterstitialAdNetwork {
		None,
		AdMob,
	}

	public enum RewardedAdNetwork {
		None,
		UnityAds,
	}

	public class AdLocation {
		public static readonly AdLocation Default = new AdLocation ();

		public override string ToString () {
			return "Default";
		}
	}

	public static class AdManager {
		public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
		public static bool interstitial_ready = true;
		public static bool rewarded_ready = true;

		internal static void Reset () {
			InterstitialAdCompleted = null;
			RewardedAdCompleted = null;
			interstitial_ready = true;
			rewarded_ready = true;
		}

		public static bool IsAdRemoved () {
			return PlayerPrefs.GetInt ("EM_REMOVE_ADS", 0) == 1;
		}

		public static void RemoveAds () {
			PlayerPrefs.SetInt ("EM_REMOVE_ADS", 1);
		}

		public static void ShowBannerAd (BannerAdPosition position) {
			Console.WriteLine ("ad: banner at " + position);
		}

		public static bool IsInterstitialAdReady () {
			return interstitial_ready;
		}

		public static void ShowInterstitialAd () {
			Console.WriteLine ("ad: interstitial");
			InterstitialAdCompleted?.Invoke (InterstitialAdNetwork.AdMob, AdLocation.Default);
		}

		public static bool IsRewardedAdReady () {
			return rewarded_ready;
		}

		/// <summary>
		/// Fires RewardedAdCompleted at once, even when rewarded_ready is false. Easy Mobile raises
		/// the event only after a loaded ad has been watched.
		/// </summary>
		public static void ShowRewardedAd () {
			Console.WriteLine ("ad: rewarded");
			RewardedAdCompleted?.Invoke (RewardedAdNetwork.UnityAds, AdLocation.Default);
		}
	}

	public class IAPProduct {
		public string Name;
	}

	public static class IAPManager {
		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;
		static bool complete_next;

		internal static void Reset () {
			PurchaseCompleted = null;
			PurchaseFailed = null;
			complete_next = false;
		}

		// Only a test's own call makes the next purchase go through.
		public static void CompleteNextPurchaseForTest () {
			complete_next = true;
		}

		/// <summary>
		/// Always true here; Easy Mobile reports false until the store has finished initializing.
		/// </summary>
		public static bool IsInitialized () {
			return true;
		}

		public static void Purchase (string name) {
			IAPProduct product = EM_Settings.InAppPurchasing.Products.FirstOrDefault (p => p.Name == name) ?? new IAPProduct { Name = name };
			bool paid = complete_next;
			complete_next = false;
			if (paid) {
				PurchaseCompleted?.Invoke (product);
			} else {
				PurchaseFailed?.Invoke (product);
			}
		}
	}

	// The product names come from the game's settings file, Resources/products.txt.
	public static class EM_Settings {
		public class IAPSettings {
			IAPProduct[] products;

			public IAPProduct[] Products {
				get {
					return products ?? (products = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "products.txt"))
						.Where (l => l.Trim ().Length > 0).Select (l => new IAPProduct { Name = l.Trim () }).ToArray ());
				}
			}
		}

		public static IAPSettings InAppPurchasing { get; } = new IAPSettings ();
	}

	public static class MobileNativeUI {
		public static void ShowToast (string message, bool long_length) {
			Console.WriteLine ("toast: " + message);
		}
	}
}
