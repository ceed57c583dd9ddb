// Stand-in for the AdMob part of the Android Native plug-in (SA_Singleton<T>, AndroidAdMobController, GADBannerSize, GoogleMobileAdBanner): no ad is ever loaded or shown; every load is answered "failed loading" on the next frame, as the SDK does without fill.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;
	public static T instance { get { return ServiceSupport.Get(ref _instance); } }

	protected virtual void Awake()
	{
		ServiceSupport.Claim(ref _instance, this as T);
	}
}

public enum GADBannerSize
{
	SMART_BANNER
}

public class GoogleMobileAdBanner
{
	public int id;
	/// <summary>
	/// IsLoaded and IsOnScreen are fixed at false in this stub, where the plug-in's banner reports
	/// whether it has really loaded and is on screen; Show, Hide and Refresh do nothing here.
	/// </summary>
	public bool IsLoaded { get { return false; } }
	public bool IsOnScreen { get { return false; } }

	public GoogleMobileAdBanner(int id)
	{
		this.id = id;
	}

	public void Show() { }
	public void Hide() { }
	public void Refresh() { }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public bool IsInited { get; private set; }
	Dictionary<string, Action> listeners = new Dictionary<string, Action>();
	List<string> answers = new List<string>();
	int lastBannerId;

	public void Init(string bannersUnitID)
	{
		IsInited = true;
	}

	public void SetInterstisialsUnitID(string interstitialsUnitID) { }

	public void addEventListener(string eventName, Action handler)
	{
		Action current;
		listeners.TryGetValue(eventName, out current);
		listeners[eventName] = current + handler;
	}

	public void StartInterstitialAd()
	{
		LoadInterstitialAd();
	}

	public void LoadInterstitialAd()
	{
		answers.Add("on_interstitial_ad_failed_loading");
	}

	public void ShowInterstitialAd() { }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		answers.Add("on_banner_ad_failed_loading");
		return new GoogleMobileAdBanner(++lastBannerId);
	}

	public void DestroyBanner(int id) { }

	void Update()
	{
		List<string> due = new List<string>(answers);
		answers.Clear();
		foreach (string eventName in due)
		{
			Action handler;
			if (listeners.TryGetValue(eventName, out handler) && handler != null)
			{
				handler();
			}
		}
	}
}
