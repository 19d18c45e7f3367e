/*
 * Passes a clip to the SFX controller at volume 1, skipping nulls.
 */
using UnityEngine;

public class AnimatorAudioController : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}

	public void PlaySound( AudioClip audio )
	{
		if( SFXControllerScript.instance != null && audio != null )
		{
			SFXControllerScript.instance.PlaySound( audio, 1.0f );
		}
	}
}
