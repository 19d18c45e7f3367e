using UnityEngine;

/// <summary>
/// Persistent singleton sending analytics events. There is no analytics SDK here, so each event
/// goes to the log.
/// </summary>
public class FlurryControllerScript : MonoBehaviour
{
	public static FlurryControllerScript instance { get; private set; }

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

	public void LogEvent( string eventName )
	{
		Debug.Log( "Flurry event: " + eventName );
	}
}
