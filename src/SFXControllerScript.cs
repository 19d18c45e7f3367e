using UnityEngine;

/// <summary>
/// Persistent singleton playing one-shot sound effects on its AudioSource while sound is on. The
/// setting is saved in PlayerPrefs and on by default.
/// </summary>
public class SFXControllerScript : MonoBehaviour
{
	private AudioSource audioSource;

	public static SFXControllerScript instance { get; private set; }

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			audioSource = GetComponent<AudioSource>();

			DontDestroyOnLoad( this.gameObject );
		}
	}

	public void PlaySound( AudioClip clip, float volume )
	{
		if( SFXEnabled() == true && clip != null )
		{
			audioSource.PlayOneShot( clip, volume );
		}
	}

	public bool SFXEnabled()
	{
		return PlayerPrefs.GetInt( "SFXEnabled", 1 ) == 1;
	}
}
