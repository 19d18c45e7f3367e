using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Runs the example's scene frame by frame, tapping as a player would.
public static class Play
{
	public const float frame = 1.0f / 30.0f;

	public static GameSceneScript Scene()
	{
		Engine.Clear();
		GameSceneScript game = Program.BuildScene();
		Engine.Step( frame );
		return game;
	}

	public static void Tap( Vector3 screenPoint )
	{
		Engine.Tap( screenPoint );
		Engine.Step( frame );
	}

	public static void Tap()
	{
		Tap( new Vector3( Screen.width / 2, Screen.height / 2, 0 ) );
	}

	public static void Tap( CharacterScript character )
	{
		Tap( Camera.main.WorldToScreenPoint( character.transform.position ) );
	}

	public static void Seconds( float seconds )
	{
		for( int i = 0; i < Math.Round( seconds / frame ); i++ )
		{
			Engine.Step( frame );
		}
	}

	// Runs frames until the condition holds and gives how many it took.
	public static int Until( Func<bool> condition )
	{
		int frames = 0;
		for( ; !condition() && frames < 1000; frames++ )
		{
			Engine.Step( frame );
		}
		Assert.True( condition() );
		return frames;
	}

	public static CharacterScript[] Flying()
	{
		return UnityEngine.Object.FindObjectsOfType<CharacterScript>().Where( c => c.GetState() == CharacterScript.EState.Normal ).ToArray();
	}
}
