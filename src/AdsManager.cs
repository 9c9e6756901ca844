/*
 * Keeps one admob interstitial loaded. Start initialises the plugin, hooks the event handler and
 * requests the first ad. ShowInterstitial shows that ad or asks for another, and every close
 * starts the next load.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {

	public static AdsManager instance;
	string bannerId = "";
	string videoId ="YOUR_ADMOB_AD_UNIT_ID";

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		admob.Admob.Instance().initAdmob(bannerId, videoId);

		admob.Admob.Instance().interstitialEventHandler += onInterstitialEvent;

		admob.Admob.Instance().setTesting(false);

		admob.Admob.Instance().loadInterstitial();
	}

	void ShowBanner(){
		admob.Admob.Instance().showBannerRelative(admob.AdSize.SmartBanner, admob.AdPosition.BOTTOM_CENTER, 0 ,"defaultBanner");

	}

	/// <summary>
	/// When no ad is ready, this call only starts a load, so nothing is shown until a later call.
	/// </summary>
	public static void ShowInterstitial(){
		if(admob.Admob.Instance().isInterstitialReady()){
			admob.Admob.Instance().showInterstitial();
		}
		else
		{
			admob.Admob.Instance().loadInterstitial();
		}
	}

	void onInterstitialEvent(string eventName,string msg){

		Debug.Log ("handler onAdmobEvent---" + eventName + "   " + msg);

		if (eventName == admob.AdmobEvent.onAdClosed)
		{

			admob.Admob.Instance().loadInterstitial();
		} 
	}
}
