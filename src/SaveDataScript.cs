using UnityEngine;

/// <summary>
/// Persistent singleton over the saved game in PlayerPrefs: real-money purchases, characters
/// bought in the shop and the token total.
/// </summary>
public class SaveDataScript : MonoBehaviour
{
	public static SaveDataScript instance { get; private set; }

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

	// The store's record of a real-money purchase; unpaid until the store records one.
	public bool GetIAPPurchaseItem( EIAPProducts product )
	{
		return PlayerPrefs.GetInt( "IAP_" + product ) == 1;
	}

	// A character bought in the shop, by its config id.
	public bool GetShopPurchaseItem( string id )
	{
		return PlayerPrefs.GetInt( "Shop_" + id ) == 1;
	}

	public void AddTokens( int amount )
	{
		PlayerPrefs.SetInt( "Tokens", GetTokens() + amount );
	}

	public int GetTokens()
	{
		return PlayerPrefs.GetInt( "Tokens" );
	}
}
