using UnityEngine;

/// <summary>
/// Persistent singleton holding the game's overall state. A tap on the title or at the level end
/// starts a round; it also owns the time scale, pausing, the tutorial and token awards.
/// </summary>
public class GameControllerScript : MonoBehaviour
{
	public EGameState state { get; private set; }

	private bool tutorialDisplayed;

	public static GameControllerScript instance { get; private set; }

	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			state = EGameState.Title;

			DontDestroyOnLoad( this.gameObject );
		}
	}

	void Update()
	{
		bool tap = Input.GetMouseButtonDown( 0 );

		// The tutorial stays up until the next tap, which only dismisses it.
		if( tutorialDisplayed == true && tap == true )
		{
			tutorialDisplayed = false;
			return;
		}

		switch( state )
		{
		case EGameState.Title:
		case EGameState.LevelEnd:
			if( tap == true )
			{
				// IntroOnStart resets the round, Start begins it
				GameSceneScript.instance.SetState( GameSceneScript.EState.IntroOnStart );
				GameSceneScript.instance.SetState( GameSceneScript.EState.Start );
				state = EGameState.Ingame;
			}
			break;

		case EGameState.Ingame:
			if( GameSceneScript.instance.IsGameOver() == true )
			{
				state = EGameState.LevelEnd;
			}
			break;
		}
	}

	public void SetTimeScale( float timeScale )
	{
		Time.timeScale = timeScale;
	}

	// The game is paused while a fullscreen ad shows.
	public bool IsPaused()
	{
		return AdControllerScript.instance != null && AdControllerScript.instance.IsDisplayingFullscreenAd();
	}

	public void DisplayTutorial( Sprite tutorialSprite )
	{
		tutorialDisplayed = true;
	}

	public bool IsTutorialDisplayed()
	{
		return tutorialDisplayed;
	}

	public void AwardTokens( int amount, string reason )
	{
		SaveDataScript.instance.AddTokens( amount );

		Debug.Log( "AwardTokens: " + amount + " " + reason );
	}
}
