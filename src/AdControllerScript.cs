using UnityEngine;
using Heyzap;

/// <summary>
/// Persistent singleton wrapping Heyzap banner, interstitial and rewarded ads;
/// DramemexConfigControllerScript settings and the NoAds purchase can switch them off.
/// </summary>
public class AdControllerScript : MonoBehaviour
{
	public bool debugOutput;

	public int rewardForVideoAd = 20;

	private bool bannerAdsEnabled;
	private bool suspendAllAdvertising;
	private bool fullscreenAdDisplaying;

	private HZBannerShowOptions bannerShowOptions = new HZBannerShowOptions();

	private bool incentivisedAdDisplaying;
	private bool fetchingIncentivisedAd;

	public static AdControllerScript instance { get; private set; }
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			
			if( ConfigCommonScript.instance != null )
			{
				rewardForVideoAd = ConfigCommonScript.instance.rewardForVideoAd;
			}

			DontDestroyOnLoad( this.gameObject );
		}
	}

	// Use this for initialization
	void Start()
	{
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		this.bannerShowOptions.Position = HZBannerShowOptions.POSITION_BOTTOM;

		// A bought NoAds suspends all ads from the start.
		this.SuspendAllAdvertising( SaveDataScript.instance.GetIAPPurchaseItem( EIAPProducts.NoAds ) );

		//
		//Initialise interstitial ad calls
		//
		HZInterstitialAd.AdDisplayListener interstitialListener = delegate( string adState, string adTag )
		{
			// show/hide drive the flag read by IsDisplayingFullscreenAd.
			if( adState.Equals( "show" ) )
			{
				this.fullscreenAdDisplaying = true;
			}
			if( adState.Equals( "hide" ) )
			{
				this.fullscreenAdDisplaying = false;
			}
			if( adState.Equals( "click" ) )
			{
				FlurryControllerScript.instance.LogEvent( "ClickedInterstitialAd" );
			}
			if( adState.Equals( "failed" ) )
			{
			}
			if( adState.Equals( "available" ) )
			{
			}
			if( adState.Equals( "fetch_failed" ) )
			{
			}
			if( adState.Equals( "audio_starting" ) )
			{
				// Game audio is paused while the ad plays sound and resumed when it stops.
				AudioListener.pause = true;
			}
			if( adState.Equals( "audio_finished" ) )
			{
				AudioListener.pause = false;
			}
		};

		HZInterstitialAd.SetDisplayListener( interstitialListener );

		//
		//Initialise video ad calls
		//
		HZIncentivizedAd.AdDisplayListener incentivisedListener = delegate( string adState, string adTag )
		{
			if( adState.Equals( "show" ) )
			{
				this.fullscreenAdDisplaying = true;
				this.incentivisedAdDisplaying = true;
			}
			if( adState.Equals( "hide" ) )
			{
				this.fullscreenAdDisplaying = false;
				this.incentivisedAdDisplaying = false;
			}
			if( adState.Equals( "incentivized_result_complete" ) )
			{
				// A new ad is fetched after every finished view, whether or not it was watched to
				// the end.
				this.RewardVideoAd();
				this.FetchIncentivisedAd();
			}
			if( adState.Equals( "incentivized_result_incomplete" ) )
			{
				this.FetchIncentivisedAd();
			}
			if( adState.Equals( "click" ) )
			{
				FlurryControllerScript.instance.LogEvent( "ClickedVideoAd" );
			}
			if( adState.Equals( "failed" ) )
			{
			}
			if( adState.Equals( "available" ) )
			{
				// Clears the in-flight guard so FetchIncentivisedAd can fetch again.
				this.fetchingIncentivisedAd = false;
			}
			if( adState.Equals( "fetch_failed" ) )
			{
				this.fetchingIncentivisedAd = false;
			}
			if( adState.Equals( "audio_starting" ) )
			{
				AudioListener.pause = true;
			}
			if( adState.Equals( "audio_finished" ) )
			{
				AudioListener.pause = false;
			}
		};

		HZIncentivizedAd.SetDisplayListener( incentivisedListener );

		//
		//Initialise banner ad calls
		//

		HZBannerAd.AdDisplayListener bannerListener = delegate(string adState, string adTag)
		{
			if (adState == "loaded")
			{
				//Turn off the ad if we're told to by the DramemexConfigController
				if( this.suspendAllAdvertising || DramemexConfigControllerScript.instance.BannerAdsEnabled() == false )
				{
					HZBannerAd.Hide();
				}
			}
			if (adState == "error")
			{
				//Disable banner ads if there was an error
				this.bannerAdsEnabled = false;
			}
			if (adState == "click")
			{
				FlurryControllerScript.instance.LogEvent( "ClickedBannerAd" );
			}
		};

		HZBannerAd.SetDisplayListener(bannerListener);

		//Turn off Heyzap's debug logs if not in debug mode
		if( Debug.isDebugBuild == false )
		{
			HeyzapAds.HideDebugLogs();
			HeyzapAds.HideThirdPartyDebugLogs();
		}

		if( DramemexConfigControllerScript.instance.AdInterval() != 0 && DramemexConfigControllerScript.instance.VideoAdsEnabled() )
		{
			//Fetch an initial video ad reward
			FetchIncentivisedAd();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void RewardVideoAd()
	{
		FlurryControllerScript.instance.LogEvent( "RewardVideoAd" );

		GameControllerScript.instance.AwardTokens( DramemexConfigControllerScript.instance.VideoReward(), string.Empty );
	}

	public void EnableBannerAds( bool enable )
	{
		// Repeated calls with the same value do nothing, so show or hide is not sent twice.
		if( enable == this.bannerAdsEnabled )
		{
			return;
		}

		this.bannerAdsEnabled = enable;

		//Make sure ads aren't suspended and remove ads is not purchased
		if( enable == true && this.suspendAllAdvertising == false && DramemexConfigControllerScript.instance.BannerAdsEnabled() == true )
		{
			HZBannerAd.ShowWithOptions(bannerShowOptions);

			if( Debug.isDebugBuild && debugOutput == true )
			{
				Debug.Log( "HZBannerAd show" );
			}
		}
		else
		{
			HZBannerAd.Hide();

			if( Debug.isDebugBuild && debugOutput == true )
			{
				Debug.Log( "HZBannerAd hide" );
			}
		}
	}

	//Returns true if the ad was / is displayed, false if there isn't one available
	public bool DisplayInterstitialAd()
	{
		// Reports true when ads are off, so callers go ahead as if the ad had shown.
		if( this.suspendAllAdvertising == true || DramemexConfigControllerScript.instance.AdInterval() == 0 || DramemexConfigControllerScript.instance.InterstitialAdsEnabled() == false )
		{
			return true;
		}

		if (HZInterstitialAd.IsAvailable())
		{
			FlurryControllerScript.instance.LogEvent( "DisplayInterstitialAd" );

			HZInterstitialAd.Show();
			return true;
		}

		return false;
	}

	public void DisplayVideoAd()
	{
		if( DramemexConfigControllerScript.instance.AdInterval() == 0 || DramemexConfigControllerScript.instance.VideoAdsEnabled() == false )
		{
			return;
		}

		FlurryControllerScript.instance.LogEvent( "DisplayVideoAd" );

		HZIncentivizedAd.Show();
	}

	public bool VideoAdReady()
	{
		if( DramemexConfigControllerScript.instance.AdInterval() == 0 || DramemexConfigControllerScript.instance.VideoAdsEnabled() == false )
		{
			return false;
		}

		// Reports not ready while a rewarded ad is on screen.
		if( incentivisedAdDisplaying == true )
		{
			return false;
		}

		//Check availability of incentivised ad, if not try fetch one
		bool ready = HZIncentivizedAd.IsAvailable();
		if( ready == false )
		{
			FetchIncentivisedAd();
		}
		
		return ready;
	}

	void FetchIncentivisedAd()
	{
		// Only one fetch at a time; the listener clears the flag on available or fetch_failed.
		if( fetchingIncentivisedAd == true )
		{
			return;
		}

		fetchingIncentivisedAd = true;
	
		HZIncentivizedAd.Fetch();
	}

	public void SuspendAllAdvertising( bool suspend )
	{
		//Don't let the user disable ads if they've purchased no ads
		if( suspend == false && SaveDataScript.instance.GetIAPPurchaseItem( EIAPProducts.NoAds ) == true )
		{
			return;
		}

		this.suspendAllAdvertising = suspend;

		//If ads are suspended make sure we disable the banner
		if( this.suspendAllAdvertising == true )
		{
			if( this.bannerAdsEnabled == true )
			{
				HZBannerAd.Hide();

				if( Debug.isDebugBuild && debugOutput == true )
				{
					Debug.Log( "HZBannerAd hide" );
				}
			}
		}
		//Else restore the banner
		else
		{
			if( this.bannerAdsEnabled == true && DramemexConfigControllerScript.instance.BannerAdsEnabled() == true )
			{
				HZBannerAd.ShowWithOptions(bannerShowOptions);

				if( Debug.isDebugBuild && debugOutput == true )
				{
					Debug.Log( "HZBannerAd show" );
				}
			}
		}
	}

	public bool IsDisplayingFullscreenAd()
	{
		return fullscreenAdDisplaying;
	}
}
