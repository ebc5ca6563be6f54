// Stand-in for the Android native plugin: its event dispatcher, its singleton base, the AdMob
// controller, the rate-us dialog and the popups proxy. The ad network, the device dialog and the
// store are not rebuilt: these print a line saying what would happen on the device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
		public EventDispatcher dispatcher;
	}

	public class EventDispatcher
	{
		List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();

		public void addEventListener(string eventName, Action handler)
		{
			listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler));
		}

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler));
		}

		public void removeEventListener(string eventName, Action handler)
		{
			listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler));
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler));
		}

		// A listener removed during the dispatch is not called after its removal.
		public void dispatch(string eventName, object data = null)
		{
			CEvent e = new CEvent { data = data, dispatcher = this };
			foreach (KeyValuePair<string, Delegate> listener in listeners.ToArray())
			{
				if (listener.Key == eventName && listeners.Contains(listener))
				{
					if (listener.Value is Action<CEvent>)
					{
						(listener.Value as Action<CEvent>)(e);
					}
					else
					{
						(listener.Value as Action)();
					}
				}
			}
		}
	}
}

public class SA_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : class, new()
{
	private static T _instance;

	/// <summary>
	/// Made on first use. The tests set a new one for each run.
	/// </summary>
	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
			}
			return _instance;
		}
		set { _instance = value; }
	}
}

/// <summary>
/// Every load succeeds at once; a shown ad prints a line and closes.
/// </summary>
public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public bool IsInited;
	public string InterstisialUnitId;

	public void Init(string adUnitId)
	{
		IsInited = true;
		InterstisialUnitId = adUnitId;
		Debug.Log("AdMob: initialised with unit " + adUnitId);
	}

	public void TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
	{
		Debug.Log("AdMob: child-directed treatment " + tagForChildDirectedTreatment);
	}

	public void LoadInterstitialAd()
	{
		Debug.Log("AdMob: interstitial loaded");
		dispatch("on_interstitial_ad_loaded");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdMob: interstitial shown, then closed");
		dispatch("on_interstitial_ad_closed");
	}

	public void StartInterstitialAd()
	{
		Debug.Log("AdMob: interstitial started, shown once loaded");
		LoadInterstitialAd();
		ShowInterstitialAd();
	}
}

/// <summary>
/// The device's rate-us dialog. The host answers the dialog that is open with RATED, REMIND or
/// DECLINED, which is dispatched as "complete".
/// </summary>
public class AndroidRateUsPopUp : UnionAssets.FLE.EventDispatcher
{
	public static AndroidRateUsPopUp current;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		Debug.Log("Dialog: " + title + ": " + message);
		current = new AndroidRateUsPopUp();
		return current;
	}

	public void Answer(string result)
	{
		current = null;
		dispatch("complete", result);
	}
}

public class AN_PoupsProxy
{
	public static void OpenAppRatePage(string url)
	{
		Debug.Log("Store: opens " + url);
	}
}
