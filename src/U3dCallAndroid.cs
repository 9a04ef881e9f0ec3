/*
 * Static bridge from Unity to the host Android activity. Each method fetches
 * UnityPlayer.currentActivity through AndroidJavaClass and calls a Java method on it by string
 * name, so those methods must exist on the activity. showAllAds picks one of five ad calls at
 * random, OpenPay chooses between two payment lists, and isValidPackage compares the app's package
 * name and signing string with expected values. GameData flags (bRemoveAds, bCh, preTime) decide
 * which branches run.
 */
using UnityEngine;

public class U3dCallAndroid {

	/// <summary>
	/// Incremented by showAllAds on each call that gets past the bRemoveAds check.
	/// </summary>
	public static int showAdsCount = 0;//广告展示次数

	/// <summary>
	/// Holds the last random pick made by showAllAds; it keeps its value between calls.
	/// </summary>
	private static  int rV = -1;

	public static bool isValidPackage(){
		// As a side effect, stores the locale check in GameData.bCh, which OpenPay reads later.
		GameData.bCh = isZh();
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		string packageName = activity.Call<string>("getPackageName");
		string sign = activity.Call<string>("getSign");
		// The signature is lowercased before Contains, so the match ignores the case of the string
		// the activity returns.
		sign = sign.ToLower();
		if(GameData.packageName.Equals(packageName)&& sign.Contains("@9e1c56fc")) 
		{
			return true;
		}
		return false;
	}

	public static bool isZh(){
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		string LandC = activity.Call<string>("getLandC");
		// Exact, case-sensitive match against the locale string returned by the activity.
		if("zh-CN".Equals(LandC))
		{

				return true;
		}
		return false;
	}

	public static void showAllAds() {
		if (GameData.bRemoveAds) {
				return;
		}
		// Range(0, 7) yields 0 to 6, and both 5 and 6 go to the same interstitial, so it gets two
		// of the seven picks.
		rV = Random.Range(0, 7);
		switch(rV) {
			case 0:	
				showChartboostAds();
				break;
			case 1:
				showPopActivityAds();
				break;
			case 2:
				showLBPopAds();
				break;
			case 3:
				ShowHeyZap();
				break;
			case 4:
				ShowTapContext();
				break;
			case 5:
				ShowAdMobInterstitial();
				break;
			case 6:
				ShowAdMobInterstitial();
				break;
			default:
				ShowAdMobInterstitial();
				break;
		}
				showAdsCount++;
	}

	/// <summary>
	/// This method and the two after it check bRemoveAds themselves. ShowHeyZap and ShowTapContext
	/// do not, and rely on the check in showAllAds.
	/// </summary>
	public static void showLBPopAds() {
		if (GameData.bRemoveAds) {
			return;
		}
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showLBPopUpAds");
	}

	public static void showPopActivityAds() {
		if (GameData.bRemoveAds) {
			return;
		}
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showAdsActivity");
	}

	public static void showChartboostAds() {
		if (GameData.bRemoveAds) {
			return;
		}
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showChartboostAds");
	}

	public static void OpenPay() {

		// With bCh set and preTime 0, the choice depends on seconds since startup: Time.time 120
		// opens OpenIabList and 400 opens OpenWanpuList. Any nonzero preTime always opens
		// OpenWanpuList. Without bCh, only OpenIabList is used.
		if(GameData.bCh){//针对新计费方式
			if(GameData.preTime ==0){
				if (Time.time>300) {
					OpenWanpuList();
				}else{
					OpenIabList();
				}
			}else{
				OpenWanpuList();
			}
		}else{//原来的计费方式
			OpenIabList();
		}
		
	}

	public static void OpenIabList() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OpenIabList");
	}

	public static void OpenWanpuList() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OpenWanpuList");
	}

	public static void showTapjoy() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showTapjoy");
	}
	
	public static void rateGame() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("rateGame");
	}

	public static void ShowHeyZap() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OpenHeyZap");
	}

		public static void ShowTapContext() {
				AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call("OpenTapContext");
		}

		public static void ShowAdMobInterstitial() {
				AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
				activity.Call("showAdMobInterstitial");
		}

	public static void ShareOther() {
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("ShareOther");
	}

	/// <summary>
	/// The Java method called is OpenExitAds, whose name differs from this wrapper's name.
	/// </summary>
	public static void OpenExitDialog(){
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OpenExitAds");
	}
}
