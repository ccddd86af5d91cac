/*
 * Gates interstitial ads behind a wall-clock timer and shows rewarded and banner ads through
 * Heyzap, sending running show counts to GameAnalytics as design events. The constructor sets a
 * first deadline and an interval. ShowIntersitial asks CheckTime whether a deadline has passed.
 * Both show methods then call SetAdTime to move the next deadline one interval ahead, so a
 * rewarded ad also delays the next interstitial.
 */
using System;


public class Ads : UnityEngine.MonoBehaviour {
	
	double firstAdTime;
	double nextAdTime;
	double adTimeTemp;
	double now;
	DateTime startTime;
	bool rewardedShowed = false;

	float intersitialAdCounter;
	float rewardedAdCounter;

	public Ads( double firstTime, double nextTime) {
		startTime=new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		now = (DateTime.UtcNow - startTime).TotalSeconds;
		adTimeTemp = nextTime;
		firstAdTime = now + firstTime;


	}
	public void StartMediation(){
		
        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
		Heyzap.HZIncentivizedAd.Fetch();	
	}
	
		
	/// <summary>
	/// The first deadline fires once and is then cleared to 0, and nextAdTime stays 0, so it never
	/// matches until SetAdTime first runs. With firstTime 30 and nextTime 60, the first
	/// interstitial may show 30 s after construction and each later one 60 s after the previous
	/// show.
	/// </summary>
	bool CheckTime(){
		
		now = (DateTime.UtcNow - startTime).TotalSeconds;
		if(firstAdTime != 0 && now >= firstAdTime){
			firstAdTime = 0;
			return true;
		}
		if(nextAdTime != 0 && now >= nextAdTime){			
			return true;
		}else{
			return false;
		}
	}
	void SetAdTime(){
		nextAdTime = (DateTime.UtcNow - startTime).TotalSeconds + adTimeTemp;
	}
	public void SetRewardedControl(bool r){
		rewardedShowed = r;
	}
	public bool GetRewardedControl(){
		return rewardedShowed;
	}
	 //internet Controll
    public bool CheckConnection(){
        // Returns false when the device has no network or when no rewarded ad is loaded.
        if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable || Heyzap.HZIncentivizedAd.IsAvailable() == false)
        {
            return false;
        }
        return true;
    }
    public void TestMediationSuit(){
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }
    public void LoadIntersitial(){
		
    }
    public void ShowIntersitial(){
		//Sure Reklam
        if (CheckTime())
        {
			
			
			Heyzap.HZInterstitialAd.Show();
			intersitialAdCounter++;
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Intersitial Showed", intersitialAdCounter);
         
			SetAdTime();
        }else{
            UnityEngine.Debug.Log("Sure devam.");
 
        }
    }
    public void ShowRewarded(){
      if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
			Heyzap.HZIncentivizedAd.Show();
			UnityEngine.Debug.Log("rewarded");
			rewardedAdCounter++;
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Rewarded Showed", rewardedAdCounter);
            

			SetAdTime();
        }
    }
	public void ShowBanner(){		
		Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions{
			Position = "top"
		});
	}
	public void HideBanner(){
		Heyzap.HZBannerAd.Hide();
	}
}
