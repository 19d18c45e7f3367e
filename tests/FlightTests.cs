/*
 * Follows flying characters on the built scene: they are fired from the emitter, burst into cube
 * debris when their lifeSpan runs out, and are reused by their pool. Other tests exhaust the
 * character and debris pools, run rounds with a bonus flyer every second to check its boss stages
 * and token drop, and check which character pools are unlocked. All waiting goes through
 * Play.Until and Play.Seconds, one thirtieth of a second per frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Character flight and burst, the bonus flyer, character unlocks.
public class FlightTests
{
	[Fact]
	public void FiredCharacterReachesItsTargetBurstsIntoDebrisAndIsFiredAgain()
	{
		GameSceneScript game = Play.Scene();
		game.characterEmitter.FireCharacter();
		CharacterScript character = Assert.Single( Play.Flying() );

		int frames = Play.Until( () => character.GetState() != CharacterScript.EState.Normal );
		// Play.Until counts the frames before the burst, so the burst must come within one frame
		// after lifeSpan; a lifeSpan of 2 s allows 60 or 61 frames of 1/30 s.
		Assert.InRange( frames * Play.frame, character.lifeSpan, character.lifeSpan + Play.frame );
		// targets lie nearClipOffset in front of the near clip plane
		Assert.InRange( character.transform.position.z, 0.3f, 2.3f );
		Assert.False( character.model.activeSelf );
		CubeDebrisScript[] debris = Object.FindObjectsOfType<CubeDebrisScript>();
		// The burst hides the model and moves its four cubes out into four debris objects, so the
		// model is left with no children.
		Assert.Equal( 4, debris.Length );
		Assert.Equal( 0, character.model.transform.childCount );

		Play.Seconds( 1.2f );
		Assert.True( debris[0].child.transform.localScale.x < 1 );

		Play.Until( () => character.gameObject.activeSelf == false );
		Assert.Empty( Object.FindObjectsOfType<CubeDebrisScript>() );
		// Once the character deactivates, the debris is released and the four cubes are back under
		// the model at full scale.
		Assert.Equal( 4, character.model.transform.childCount );
		Assert.All( character.model.GetComponentsInChildren<MeshRenderer>(), cube => Assert.Equal( 1, cube.transform.localScale.x ) );

		game.characterEmitter.FireCharacter();
		Assert.Equal( CharacterScript.EState.Normal, character.GetState() );
		Assert.True( character.model.activeSelf );
	}

	[Fact]
	public void ExhaustedPoolFiresNothingAndEmptyDebrisPoolIsNotWaitedFor()
	{
		GameSceneScript game = Play.Scene();
		for( int i = 0; i < 6; i++ )
		{
			game.characterEmitter.FireCharacter();
		}
		Assert.Equal( game.characterPool[0].size, Play.Flying().Length );

		// five characters of four cubes take all twenty debris
		foreach( CharacterScript character in Play.Flying() )
		{
			character.Die();
		}
		// With all debris taken, a boss still reaches Dead one frame after Die and keeps its model
		// shown, so a burst with no free debris is skipped rather than waited for.
		CharacterScript boss = game.bossPools[0].GetFreeObject().GetComponent<CharacterScript>();
		Engine.Step( Play.frame );
		boss.Die();
		Engine.Step( Play.frame );
		Assert.Equal( CharacterScript.EState.Dead, boss.GetState() );
		Assert.True( boss.model.activeSelf );
	}

	// A round with a flyer every second and characters that take 100 s to arrive.
	static GameSceneScript FlyerRound()
	{
		GameSceneScript game = Play.Scene();
		game.specialEveryXSeconds = 1;
		game.characterEmitter.timeToHitCameraEasy = 100;
		Play.Tap();
		return game;
	}

	[Fact]
	public void ThirdBossKillOfAFlyerDropsASavedToken()
	{
		GameSceneScript game = FlyerRound();
		TokenSpecialScript flyer = null;
		Play.Until( () => ( flyer = Object.FindObjectsOfType<TokenSpecialScript>().FirstOrDefault() ) != null );
		Engine.Step( Play.frame );

		for( int stage = 0; stage < 3; stage++ )
		{
			Assert.Equal( 0, SaveDataScript.instance.GetTokens() );
			// Each stage has exactly one Normal boss on the flyer, taken from bossPools in stage
			// order 0, 1, 2.
			CharacterScript boss = flyer.GetComponentsInChildren<CharacterScript>().Single( c => c.GetState() == CharacterScript.EState.Normal );
			Assert.Same( game.bossPools[stage], boss.myPool );
			// the last boss, still dying at the same spot, takes taps until it has gone
			Play.Until( () => { Play.Tap( boss ); return boss.GetState() == CharacterScript.EState.Dying; } );
			Engine.Step( Play.frame );
		}
		Assert.Equal( 1, SaveDataScript.instance.GetTokens() );
		Assert.Single( game.tokenDebrisPool.GetComponentsInChildren<CubeDebrisScript>() );

		Play.Until( () => flyer.gameObject.activeSelf == false );
	}

	[Fact]
	public void FlyersComeEverySpecialEveryXSecondsAndOneLeftAloneReturnsToItsPool()
	{
		GameSceneScript game = FlyerRound();
		// 1.1 s rounds to 33 frames, enough for the first flyer; the next 30 frames bring a
		// second.
		Play.Seconds( 1.1f );
		TokenSpecialScript flyer = Assert.Single( Object.FindObjectsOfType<TokenSpecialScript>() );
		Play.Seconds( 1 );
		Assert.Equal( 2, Object.FindObjectsOfType<TokenSpecialScript>().Length );

		Play.Until( () => flyer.gameObject.activeSelf == false );
		Assert.Equal( 0, SaveDataScript.instance.GetTokens() );
		Assert.Equal( 0, game.Score() );
	}

	[Fact]
	public void FreeAndBoughtCharactersAreUnlocked()
	{
		GameSceneScript game = Play.Scene();
		Assert.Equal( new[] { game.characterPool[0] }, game.charactersUnlocked );

		// A price of zero unlocks pool 3 for free, and the saved Shop_ flag for ids[5] plus
		// ShopItemActive unlocks pool 5; charactersUnlocked lists them in pool order.
		ConfigCommonScript.instance.prices[3] = 0;
		PlayerPrefs.SetInt( "Shop_" + ConfigCommonScript.instance.ids[5], 1 );
		game.ShopItemActive( ConfigCommonScript.instance.ids[5] );
		Assert.Equal( new[] { game.characterPool[0], game.characterPool[3], game.characterPool[5] }, game.charactersUnlocked );
	}

	[Fact]
	public void WithoutTheConfigOnlyTheFirstPoolIsUnlocked()
	{
		Engine.Clear();
		GameSceneScript game = Program.BuildScene();
		// The stub's Destroy acts at once, so the config is gone before the first frame and the
		// saved Shop_Skull flag unlocks nothing.
		Object.Destroy( ConfigCommonScript.instance );
		PlayerPrefs.SetInt( "Shop_Skull", 1 );
		Engine.Step( Play.frame );
		Assert.Equal( new[] { game.characterPool[0] }, game.charactersUnlocked );
	}
}
