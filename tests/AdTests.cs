/*
 * Drives the ad controller on a freshly cleared and built scene and checks what reaches the
 * player. Banners are toggled and suspended, a rewarded video or interstitial is shown, and a
 * single frame lets the shown ad finish. The settings on DramemexConfigControllerScript and the
 * saved IAP_NoAds flag each keep ads off, even across later calls that ask for them again.
 */
using Heyzap;
using UnityEngine;
using Xunit;

// Ads through the Heyzap stand-in, on the example's scene.
public class AdTests
{
	[Fact]
	public void BannerRewardedVideoAndInterstitialShow()
	{
		Play.Scene();
		AdControllerScript ads = AdControllerScript.instance;
		ads.EnableBannerAds( true );
		Assert.True( HZBannerAd.isShowing );
		ads.EnableBannerAds( false );
		Assert.False( HZBannerAd.isShowing );

		Assert.True( ads.VideoAdReady() );
		ads.DisplayVideoAd();
		Assert.False( ads.VideoAdReady() );
		Engine.Step( Play.frame );
		// One frame later the video has finished: the token count equals rewardForVideoAd and
		// another video is ready.
		Assert.Equal( ConfigCommonScript.instance.rewardForVideoAd, SaveDataScript.instance.GetTokens() );
		Assert.True( ads.VideoAdReady() );

		Assert.True( ads.DisplayInterstitialAd() );
		Assert.True( ads.IsDisplayingFullscreenAd() );
		Engine.Step( Play.frame );
		Assert.False( ads.IsDisplayingFullscreenAd() );
	}

	[Fact]
	public void SuspendingHidesTheBannerAndSettingsTurnAdsOff()
	{
		Play.Scene();
		AdControllerScript ads = AdControllerScript.instance;
		DramemexConfigControllerScript config = DramemexConfigControllerScript.instance;
		ads.EnableBannerAds( true );
		ads.SuspendAllAdvertising( true );
		Assert.False( HZBannerAd.isShowing );
		ads.SuspendAllAdvertising( false );
		Assert.True( HZBannerAd.isShowing );

		config.bannerAdsEnabled = false;
		config.interstitialAdsEnabled = false;
		config.videoAdsEnabled = false;
		ads.EnableBannerAds( false );
		ads.EnableBannerAds( true );
		Assert.False( HZBannerAd.isShowing );
		// DisplayInterstitialAd still returns true with interstitials off; only
		// IsDisplayingFullscreenAd shows that none appeared.
		Assert.True( ads.DisplayInterstitialAd() );
		Assert.False( ads.IsDisplayingFullscreenAd() );
		Assert.False( ads.VideoAdReady() );

		config.interstitialAdsEnabled = true;
		config.videoAdsEnabled = true;
		config.adInterval = 0;
		Assert.True( ads.DisplayInterstitialAd() );
		Assert.False( ads.IsDisplayingFullscreenAd() );
		Assert.False( ads.VideoAdReady() );
	}

	[Fact]
	public void NoAdsPurchaseSuspendsAllAdsForGood()
	{
		Engine.Clear();
		PlayerPrefs.SetInt( "IAP_NoAds", 1 );
		// The flag is saved before the scene is built, so the ad controller finds it from its
		// first frame.
		Program.BuildScene();
		Engine.Step( Play.frame );
		AdControllerScript ads = AdControllerScript.instance;
		ads.EnableBannerAds( true );
		ads.SuspendAllAdvertising( false );
		Assert.False( HZBannerAd.isShowing );
		Assert.True( ads.DisplayInterstitialAd() );
		Assert.False( ads.IsDisplayingFullscreenAd() );
	}
}
