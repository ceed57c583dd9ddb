/*
 * Shows a top-centred smart banner and an interstitial ad through the Android AdMob controller
 * singleton, and keeps this object alive across scene loads. Init starts a coroutine that
 * registers event listeners for each non-empty ad unit ID, then keeps trying to load an
 * interstitial until the ready flag is set. The loaded, opened and closed callbacks set and clear
 * IsInterstisialsAdReady, and ShowInterstitial checks that flag before showing. The banner is
 * created lazily by ShowBanner once the controller reports it is initialised, recreated by the
 * failure callback, and refreshed on every tenth RefreshBanner call.
 */
using UnityEngine;
using System.Collections;

public class AD_Admob : MonoBehaviour
{
	// 싱글톤
	static AD_Admob _instance = null;
	public static AD_Admob Instance
	{
		get
		{
			// The scene is searched only while no instance is cached; if none exists this returns
			// null and the search runs again on the next access.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(AD_Admob)) as AD_Admob;
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		// Keeping the object alive preserves the banner reference, the ready flag and the
		// registered callbacks across scene changes.
		DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// These count consecutive load failures and reset to zero on a successful load; interstitial
    /// reloads stop at 10 failures and banner recreation stops at 5.
    /// </summary>
    private int LoadCount_Interstitial = 0;
    private int LoadCount_Banner = 0;

    /// <summary>
    /// Set by the loaded callback and cleared by the opened and closed callbacks; InitCoroutine and
    /// ShowInterstitial both read it.
    /// </summary>
    public bool IsInterstisialsAdReady = false;
    private GoogleMobileAdBanner banner;
    
    /// <summary>
    /// Call counter for RefreshBanner; the banner refreshes when it reaches 10 and the counter then
    /// starts again from 0.
    /// </summary>
    public int Refresh = 0;


    public void Init(string MY_BANNERS_AD_UNIT_ID, string MY_INTERSTISIALS_AD_UNIT_ID)
    {
        // A coroutine is used because setup waits between steps instead of blocking the frame.
        StartCoroutine(InitCoroutine(MY_BANNERS_AD_UNIT_ID, MY_INTERSTISIALS_AD_UNIT_ID));
    }

    // 배너, 전면 광고 초기화
    IEnumerator InitCoroutine(string MY_BANNERS_AD_UNIT_ID, string MY_INTERSTISIALS_AD_UNIT_ID)
    {
        if (string.IsNullOrEmpty(MY_BANNERS_AD_UNIT_ID) == false)
        {
            SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);

            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_banner_ad_loaded", OnBannerLoaded);
            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_banner_ad_failed_loading", OnBannerFailedLoading);

            // The interstitial setup waits two seconds after the banner controller is initialised.
            yield return new WaitForSeconds(2);
        }
        

        if (string.IsNullOrEmpty(MY_INTERSTISIALS_AD_UNIT_ID) == false)
        {
            SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_failed_loading", OnInterstisialsFailedLoading);
            SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", OnInterstisialsClosed);

            // Up to 10 attempts are made: each waits 2 s, starts the ad, waits 2 s, loads, then
            // polls up to 30 s for the ready flag, so one attempt takes about 34 s and all ten
            // about 340 s.
            for (int LoopCount = 0; LoopCount < 10; LoopCount++)
            {
                yield return new WaitForSeconds(2);

                SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();

                yield return new WaitForSeconds(2);

                SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
                
                float AD_WaitTime = 0f;

                for ( ; ; )
                {
                    yield return new WaitForFixedUpdate();

                    AD_WaitTime += Time.deltaTime;

                    if (AD_WaitTime >= 30f)
                    {
                        break;
                    }

                    if (IsInterstisialsAdReady)
                    {
                        break;
                    }
                }

                // A ready ad ends the retry loop; a failed load meanwhile also triggers its own
                // reload from OnInterstisialsFailedLoading.
                if (IsInterstisialsAdReady)
                {
                    break;
                }
            }
        }
    }	
	
	// 전면 광고 보이기
	public void ShowInterstitial()
	{
		// Calls made while no ad is ready are ignored, not queued.
		if (IsInterstisialsAdReady)
		{
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		}
	}    
	
    // 주기적인 배너 광고 갱신	
	public void RefreshBanner()
	{
		// With ten calls the first nine only count up; the tenth refreshes the banner, if one
		// exists, and resets the count.
		Refresh++;
		
		if (Refresh >= 10)
		{
			Refresh = 0;
			
			if (banner != null)
			{				
				banner.Refresh();
			}
		}
    }

    // 배너 광고 보이기
    public void ShowBanner()
    {
        // The first call only creates the banner; it is shown by a later call once IsLoaded is
        // true.
        if (banner != null)
        {
            // 화면에 표시되는 중이 아닌 경우라면 화면에 표시한다.
            if (banner.IsLoaded && banner.IsOnScreen == false)
            {
                banner.Show();
            }
        }
        else
        {
            // 없다면 배너의 존재 여부를 체크
            if (SA_Singleton<AndroidAdMobController>.instance.IsInited)
            {
                // 있다면 새롭게 추가!
                banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
            }
        }
    }

    // 배너 광고 숨기기
    public void HideBanner()
    {
        if (banner != null)
        {
            // Hide is called only for a banner that is loaded and currently on screen.
            if (banner.IsLoaded && banner.IsOnScreen)
            {
                banner.Hide();
            }
        }
    }

    // 슈퍼 전면 광고가 로드된 경우
    void OnInterstisialsLoaded()
    {
        // Clearing the count gives later failures a fresh budget of 10 reloads.
        LoadCount_Interstitial = 0;
        IsInterstisialsAdReady = true;
    }

    // 슈퍼 전면 광고가 열린 경우
    void OnInterstisialsOpen()
    {
        // Clearing the flag on open stops ShowInterstitial from showing the same ad again.
        IsInterstisialsAdReady = false;
    }

    // 슈퍼 전면 광고 로드 실패시
    void OnInterstisialsFailedLoading()
    {
        // Once 10 consecutive failures are reached, this callback stops reloading.
        LoadCount_Interstitial++;
            
        if (LoadCount_Interstitial < 10)
        {
            SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
        }
    }

    // 슈퍼 전면 광고가 닫힌 경우
    void OnInterstisialsClosed()
    {
        IsInterstisialsAdReady = false;
    	// The next interstitial is requested as soon as the current one closes.
    	SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
    }

    // 배너 광고가 로드된 경우
    void OnBannerLoaded()
    {
        LoadCount_Banner = 0;
    }

    // 배너 광고가 로드 실패한 경우
    void OnBannerFailedLoading()
    {
        // Failures 1 to 4 destroy the old banner by id and create a new one; on the fifth
        // consecutive failure the banner is left as it is.
        LoadCount_Banner++;

        if (LoadCount_Banner < 5)
        {
            if (banner != null)
            {
                SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner.id);
            }

            banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
        }
    }
}
