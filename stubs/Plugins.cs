// Stand-ins for the game's plug-ins: the admob ad plug-in (interstitials that show at once and are
// used up), Facebook.Unity (Init and ShareLink, printing what would be posted), and the
// GooglePlayGames and PathologicalGames namespaces, which the scripts name but call nothing in.
using UnityEngine;

namespace admob
{
	public delegate void AdmobEventHandler(string eventName, string msg);

	public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
	public static class AdPosition { public const int BOTTOM_CENTER = 5; }
	public static class AdmobEvent { public const string onAdClosed = "onAdClosed"; }

	public class Admob
	{
		static Admob instance;
		bool interstitialReady;
		public event AdmobEventHandler interstitialEventHandler;

		public static Admob Instance() { return instance ?? (instance = new Admob()); }
		public void initAdmob(string bannerId, string interstitialId) { }
		public void setTesting(bool testing) { }
		public void loadInterstitial() { interstitialReady = true; }
		public bool isInterstitialReady() { return interstitialReady; }

		public void showInterstitial()
		{
			if (!interstitialReady) return;
			interstitialReady = false;
			Debug.Log("admob: an interstitial ad shows");
			interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
		}

		public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
		{
			Debug.Log("admob: a banner shows");
		}
	}
}

namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		static HideUnityDelegate onHideUnity;
		public static bool IsInitialized { get; private set; }

		public static void Init(HideUnityDelegate onHideUnity)
		{
			FB.onHideUnity = onHideUnity;
			IsInitialized = true;
		}

		public static void ShareLink(string content) { Debug.Log("Facebook share: " + content); }
	}
}

namespace GooglePlayGames { internal static class Namespace { } }
namespace GooglePlayGames.BasicApi { internal static class Namespace { } }
namespace PathologicalGames { internal static class Namespace { } }
