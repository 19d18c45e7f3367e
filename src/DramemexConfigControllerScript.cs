using UnityEngine;

/// <summary>
/// Persistent singleton with the ad settings the publisher switches. An AdInterval of 0 turns
/// ads off.
/// </summary>
public class DramemexConfigControllerScript : MonoBehaviour
{
	public bool bannerAdsEnabled = true;
	public bool interstitialAdsEnabled = true;
	public bool videoAdsEnabled = true;
	public int adInterval = 1;

	public static DramemexConfigControllerScript instance { get; private set; }

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			DontDestroyOnLoad( this.gameObject );
		}
	}

	public bool BannerAdsEnabled()
	{
		return bannerAdsEnabled;
	}

	public bool InterstitialAdsEnabled()
	{
		return interstitialAdsEnabled;
	}

	public bool VideoAdsEnabled()
	{
		return videoAdsEnabled;
	}

	public int AdInterval()
	{
		return adInterval;
	}

	// The ad controller's reward, which it takes from the config.
	public int VideoReward()
	{
		return AdControllerScript.instance.rewardForVideoAd;
	}
}
