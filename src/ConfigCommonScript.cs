using UnityEngine;

/// <summary>
/// Persistent singleton with the config shared by every scene: the video ad reward, and each
/// character's shop id and token price in GameSceneScript.ECharacter order (price 0 is free).
/// </summary>
public class ConfigCommonScript : MonoBehaviour
{
	public int rewardForVideoAd = 20;

	public string[] ids = { "Slimer", "Skull", "Spiderling", "Chomper", "Squid", "CubeHugger", "Droid", "Cyclops" };
	public int[] prices = { 0, 100, 150, 200, 250, 300, 400, 500 };

	public static ConfigCommonScript instance { get; private set; }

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
}
