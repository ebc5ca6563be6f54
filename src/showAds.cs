using System;
using UnityEngine;
using UnionAssets.FLE;

/// <summary>
/// Handles the interstitial ad. It preloads one ad and shows it when GV.Instance.showads is set at
/// game over.
/// </summary>
public class showAds : MonoBehaviour
{
	
	// -1 : Failed Loading
	// 0 : on Load
	// 1 : Loaded
	
	int loadingStatus = 0;
	// Use this for initialization
	void Start ()
	{
		// Sets up the controller only if it has not been set up, or was set up with a different
		// unit ID.
		if(!SA_Singleton<AndroidAdMobController>.instance.IsInited)
		{
			SA_Singleton<AndroidAdMobController>.instance.Init("YOUR_ADMOB_AD_UNIT_ID");
			SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(true);
		}else
		{
			if(!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals("YOUR_ADMOB_AD_UNIT_ID"))
			{
				SA_Singleton<AndroidAdMobController>.instance.Init("YOUR_ADMOB_AD_UNIT_ID");
				SA_Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment(true);
			}
		}
		// Each instance listens for itself, and stops at OnDestroy, so a reloaded scene's instance
		// gets the ad events.
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstitialsLoaded);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", OnInterstitialsClosed);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_failed_loading", OnInterstitialsFailedLoading);
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
	
	void OnDestroy ()
	{
		SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnInterstitialsLoaded);
		SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_closed", OnInterstitialsClosed);
		SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_failed_loading", OnInterstitialsFailedLoading);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( GV.Instance.showads)
		{
			GV.Instance.showads = false;
			// Shows the ad right away if one is loaded. Otherwise it calls StartInterstitialAd on
			// the controller instead.
			if( loadingStatus == 1)
			{
				SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			}
			else
			{
				SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
			}
		}
	}
	
	void OnInterstitialsLoaded()
	{
		loadingStatus = 1;
	}
	
	void OnInterstitialsFailedLoading()
	{
		loadingStatus = -1;
	}
	/// <summary>
	/// Starts loading the next ad as soon as one closes, ready for the next game over.
	/// </summary>
	void OnInterstitialsClosed()
	{
		loadingStatus = 0;
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
}
