// The start: builds in code what the game's Unity scene would hold, then plays as a player
// would, one frame of 1/30 s at a time through the engine stand-in.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each Engine.Step takes this as unscaled seconds and multiplies it by Time.timeScale to get
	/// deltaTime. The printed times are frame * frameTime, so frame 60 prints 2.00s whatever the
	/// time scale is.
	/// </summary>
	const float frameTime = 1.0f / 30.0f;

	// Made inactive, so Awake runs once its inspector values are set, as when a scene loads.
	public static GameObject NewObject( string name, Transform parent = null )
	{
		GameObject go = new GameObject( name );
		go.SetActive( false );
		go.transform.SetParent( parent, false );
		return go;
	}

	static AudioClip[] PlaceholderClips()
	{
		return new AudioClip[] { new AudioClip() };
	}

	// Prefabs stay inactive: pools copy them.
	static GameObject CharacterPrefab( bool kinematic )
	{
		GameObject go = NewObject( "Character" );
		// Character pools pass false and boss pools pass true; see BuildScene.
		go.AddComponent<Rigidbody>().isKinematic = kinematic;
		go.AddComponent<SphereCollider>().radius = 1.0f;
		CharacterScript character = go.AddComponent<CharacterScript>();
		character.model = NewObject( "Model", go.transform );
		// The model is active itself, so it shows as soon as the pool activates a copy of the
		// inactive character.
		character.model.SetActive( true );
		for( int i = 0; i < 4; i++ )
		{
			GameObject cube = NewObject( "Cube", character.model.transform );
			// i % 2 gives x values of -0.5, 0.5, -0.5, 0.5, and integer i / 2 gives y values of
			// -0.5, -0.5, 0.5, 0.5. Together they make a two-by-two grid of cubes centred on the
			// model.
			cube.transform.localPosition = new Vector3( i % 2 - 0.5f, i / 2 - 0.5f, 0.0f );
			cube.AddComponent<MeshRenderer>();
			cube.SetActive( true );
		}
		character.deathAudio = PlaceholderClips();
		character.popAudio = PlaceholderClips();
		character.ambientAudio = PlaceholderClips();
		return go;
	}

	static GameObject DebrisPrefab( bool withCube )
	{
		GameObject go = NewObject( "Debris" );
		go.AddComponent<Rigidbody>();
		CubeDebrisScript debris = go.AddComponent<CubeDebrisScript>();
		// Only the token debris pool asks for the cube child; the cube debris pool passes false.
		if( withCube )
		{
			debris.child = NewObject( "TokenCube", go.transform );
			debris.child.AddComponent<MeshRenderer>();
			debris.child.SetActive( true );
		}
		return go;
	}

	static GameObject TokenSpecialPrefab()
	{
		GameObject go = NewObject( "TokenSpecial" );
		go.transform.localPosition = new Vector3( 0.0f, 0.0f, 20.0f );
		TokenSpecialScript token = go.AddComponent<TokenSpecialScript>();
		token.leftPos = token.rightPos = go.transform.localPosition;
		token.arriveSound = PlaceholderClips();
		return go;
	}

	static ObjectPoolScript Pool( string name, GameObject prefab, int size )
	{
		GameObject go = NewObject( name );
		ObjectPoolScript pool = go.AddComponent<ObjectPoolScript>();
		pool.prefab = prefab;
		pool.size = size;
		// Activation runs the pool's Awake, which copies prefab size times, so prefab and size
		// must be set before this line.
		go.SetActive( true );
		return pool;
	}

	// What the game scene holds: camera, controllers, pools, planet, emitter and the game scene.
	public static GameSceneScript BuildScene()
	{
		GameObject cameraObject = NewObject( "Main Camera" );
		// Camera.main finds the camera by this tag, and FlyingCharacter projects through it.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		CameraScript gameCamera = cameraObject.AddComponent<CameraScript>();
		cameraObject.SetActive( true );

		GameObject controllers = NewObject( "Controllers" );
		controllers.AddComponent<ConfigCommonScript>();
		controllers.AddComponent<SaveDataScript>();
		controllers.AddComponent<AudioSource>();
		controllers.AddComponent<SFXControllerScript>();
		controllers.AddComponent<FlurryControllerScript>();
		controllers.AddComponent<DramemexConfigControllerScript>();
		controllers.AddComponent<AdControllerScript>();
		controllers.AddComponent<GameControllerScript>();
		// Activating the controllers runs their Awake calls, which set each singleton instance
		// before the game scene object is activated at the end.
		controllers.SetActive( true );

		GameObject planet = NewObject( "Planet" );
		planet.AddComponent<RotateScript>();
		planet.SetActive( true );

		GameObject emitter = NewObject( "Emitter" );
		emitter.transform.localPosition = new Vector3( 0.0f, 0.0f, 40.0f );
		emitter.AddComponent<CharacterEmitterScript>().chanceOfSpiralEasy = 0.1f;
		emitter.SetActive( true );

		GameObject scene = NewObject( "GameScene" );
		GameSceneScript game = scene.AddComponent<GameSceneScript>();
		game.gameCamera = gameCamera;
		game.planet = planet.GetComponent<RotateScript>();
		game.characterEmitter = emitter.GetComponent<CharacterEmitterScript>();
		// One pool per ECharacter value below Noof, indexed by that value.
		game.characterPool = new ObjectPoolScript[(int)GameSceneScript.ECharacter.Noof];
		for( int i = 0; i < game.characterPool.Length; i++ )
		{
			game.characterPool[i] = Pool( "Characters " + (GameSceneScript.ECharacter)i, CharacterPrefab( false ), 5 );
		}
		game.cubeDebrisPool = Pool( "Cube Debris", DebrisPrefab( false ), 20 );
		game.tokenSpecialPool = Pool( "Token Specials", TokenSpecialPrefab(), 1 );
		game.tokenDebrisPool = Pool( "Token Debris", DebrisPrefab( true ), 1 );
		// Three boss pools, each holding one kinematic character.
		game.bossPools = new ObjectPoolScript[3];
		for( int i = 0; i < game.bossPools.Length; i++ )
		{
			game.bossPools[i] = Pool( "Bosses " + i, CharacterPrefab( true ), 1 );
		}
		// Activated last, so its Awake runs with every field above already set.
		scene.SetActive( true );
		return game;
	}

	// A flying character on screen, at its screen point, or null.
	static CharacterScript FlyingCharacter( out Vector3 screenPoint )
	{
		foreach( CharacterScript character in UnityEngine.Object.FindObjectsOfType<CharacterScript>() )
		{
			screenPoint = Camera.main.WorldToScreenPoint( character.transform.position );
			// A character counts only if it is in state Normal, in front of the camera (z > 0) and
			// inside the screen rectangle. The first such character in the order found is
			// returned.
			if( character.GetState() == CharacterScript.EState.Normal && screenPoint.z > 0 && screenPoint.x >= 0 && screenPoint.x <= Screen.width && screenPoint.y >= 0 && screenPoint.y <= Screen.height )
			{
				return character;
			}
		}
		// The out value must be set on every path, so a miss gives zero.
		screenPoint = Vector3.zero;
		return null;
	}

	public static void Main()
	{
		GameSceneScript game = BuildScene();
		GameControllerScript controller = GameControllerScript.instance;
		Vector3 screenCentre = new Vector3( Screen.width / 2, Screen.height / 2, 0 );
		// The controller never sets Invalid, so the first frame always differs and prints the
		// starting state.
		EGameState shownState = EGameState.Invalid;
		int shownTokens = 0;
		int rounds = 0;

		// 9000 frames make 300 s of unscaled time. rounds counts entries into Ingame, so the loop
		// stops on the frame the second round starts, after one full round.
		for( int frame = 0; frame < 30 * 300 && rounds < 2; frame++ )
		{
			// The frame runs first, so the checks below see the state it left.
			Engine.Step( frameTime );

			if( controller.state != shownState )
			{
				shownState = controller.state;
				rounds += shownState == EGameState.Ingame ? 1 : 0;
				Console.WriteLine( "{0,6:F2}s  {1}: score {2}, tokens {3}, time scale {4}", frame * frameTime, shownState, game.Score(), SaveDataScript.instance.GetTokens(), Time.timeScale );
			}
			if( SaveDataScript.instance.GetTokens() != shownTokens )
			{
				shownTokens = SaveDataScript.instance.GetTokens();
				Console.WriteLine( "{0,6:F2}s  token from a bonus flyer: tokens {1}", frame * frameTime, shownTokens );
			}

			Vector3 screenPoint;
			// frame % 30 == 29 taps once every 30 frames, about once a second, and the next Step
			// sees the tap.
			if( controller.state != EGameState.Ingame && frame % 30 == 29 )
			{
				// a tap starts a round
				Engine.Tap( screenCentre );
			}
			else if( controller.state == EGameState.Ingame && game.GetGameTime() < 20.0f && FlyingCharacter( out screenPoint ) != null )
			{
				// tap each flying character, bonus flyers' bosses too, until 20 s into the round
				Engine.Tap( screenPoint );
			}
		}
	}
}
