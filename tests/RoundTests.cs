/*
 * Plays whole rounds through GameControllerScript: the title tap that starts one, taps that score,
 * a character getting through to end it, and the tap that restarts it. Other tests cover the
 * first-round tutorial, how emitting and planet spin move from easy to hard, kills that leave the
 * score at zero, and taps ignored while an interstitial pauses the game.
 */
using UnityEngine;
using Xunit;

// The round.
public class RoundTests
{
	[Fact]
	public void TapStartsRoundTapScoresAndCharacterGettingThroughEndsIt()
	{
		GameSceneScript game = Play.Scene();
		Assert.Equal( EGameState.Title, GameControllerScript.instance.state );

		Play.Tap();
		// 2 × 1/30 s rounds to two frames, enough for the first character to appear.
		Play.Seconds( 2 * Play.frame );
		Assert.Equal( EGameState.Ingame, GameControllerScript.instance.state );
		CharacterScript character = Assert.Single( Play.Flying() );

		Play.Tap( character );
		Assert.Equal( CharacterScript.EState.Dying, character.GetState() );
		Assert.Equal( 1, game.Score() );

		Play.Until( () => GameControllerScript.instance.state == EGameState.LevelEnd );
		Assert.True( game.IsGameOver() );
		// The ended round runs at a tenth of normal speed until the next tap restarts it at score
		// 0 and full speed.
		Assert.Equal( 0.1f, Time.timeScale );
		Assert.Empty( Play.Flying() );

		Play.Tap();
		Assert.Equal( EGameState.Ingame, GameControllerScript.instance.state );
		Assert.Equal( 0, game.Score() );
		Assert.Equal( 1.0f, Time.timeScale );
	}

	[Fact]
	public void FirstRoundWaitsForATapOnTheTutorialAndTheNextShowsNone()
	{
		GameSceneScript game = Play.Scene();
		game.tutorialSprite = new Sprite();
		Play.Tap();
		Play.Seconds( 1 );
		Assert.True( GameControllerScript.instance.IsTutorialDisplayed() );
		Assert.Empty( Play.Flying() );

		Play.Tap();
		Play.Seconds( 2 * Play.frame );
		Assert.Single( Play.Flying() );
		Play.Until( () => GameControllerScript.instance.state == EGameState.LevelEnd );
		Play.Tap();
		Assert.False( GameControllerScript.instance.IsTutorialDisplayed() );
	}

	[Fact]
	public void EmitGapAndPlanetSpinFollowDifficulty()
	{
		GameSceneScript game = Play.Scene();
		game.characterEmitter.timeToHitCameraEasy = game.characterEmitter.timeToHitCameraHard = 100;
		ConfigCommonScript.instance.prices = new int[8];
		Play.Tap();
		Play.Seconds( 1.1f );
		Assert.Equal( 2, Play.Flying().Length );
		Assert.Equal( game.planetRotEasy, game.planet.rotateSpeed.x, 0.5f );

		// The round is already past 1 s, so a one-second easy-to-hard time makes the next second
		// fully hard: the planet spins at exactly planetRotHard and four or five characters come
		// out.
		game.timeBetweenEasyAndHard = 1;
		Play.Seconds( 1 );
		Assert.Equal( game.planetRotHard, game.planet.rotateSpeed.x );
		int flying = Play.Flying().Length;
		Play.Seconds( 1 );
		Assert.InRange( Play.Flying().Length - flying, 4, 5 );
	}

	[Fact]
	public void KillsAfterTheFatalHitOrOutsideNormalDoNotScore()
	{
		GameSceneScript game = Play.Scene();
		game.characterEmitter.FireCharacter();
		Play.Flying()[0].Die();
		Assert.Equal( 0, game.Score() );

		game.timeBetweenEmitEasy = 0.2f;
		Play.Tap();
		Play.Until( () => Play.Flying().Length >= 3 );
		Play.Until( () => game.IsGameOver() );
		Assert.Empty( Play.Flying() );
		Assert.Equal( 0, game.Score() );
	}

	[Fact]
	public void NoInputIsTakenWhileAFullscreenAdShows()
	{
		GameSceneScript game = Play.Scene();
		Play.Tap();
		Play.Seconds( 2 * Play.frame );
		CharacterScript character = Play.Flying()[0];

		Assert.True( AdControllerScript.instance.DisplayInterstitialAd() );
		Assert.True( GameControllerScript.instance.IsPaused() );
		// The interstitial pauses the game, so this tap is ignored; the frame it steps closes the
		// ad, so the next tap scores.
		Play.Tap( character );
		Assert.Equal( CharacterScript.EState.Normal, character.GetState() );

		Play.Tap( character );
		Assert.Equal( 1, game.Score() );
	}
}
