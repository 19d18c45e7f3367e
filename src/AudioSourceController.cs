/*
 * Each frame, mirrors the SFX controller's enabled setting onto this object's AudioSource.
 */
using UnityEngine;

public class AudioSourceController : MonoBehaviour
{
	private AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	void Start()
	{
	}
	
	void Update()
	{
		//Turn sound on and off
		if( SFXControllerScript.instance != null && audioSource.enabled != SFXControllerScript.instance.SFXEnabled() )
		{
			// Left as is while no SFX controller exists.
			audioSource.enabled = SFXControllerScript.instance.SFXEnabled();
		}
	}
}
