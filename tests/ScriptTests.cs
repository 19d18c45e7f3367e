/*
 * Tests the game's helper scripts one at a time, each on objects built by hand instead of the full
 * scene. An object comes from Program.NewObject, gets the components and children the script
 * reads, then is activated and stepped with Engine.Step. Some steps run with Time.timeScale at
 * zero to show that the script works on unscaled time. The scripts covered are the alert panel,
 * the background file loader, the auto layout row, camera easing, the viewport camera and the
 * sound setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The scripts around the game, each on the objects a scene would hold for it.
public class ScriptTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a cleared engine.
	/// </summary>
	public ScriptTests()
	{
		Engine.Clear();
	}

	static GameObject Child( string name, GameObject parent )
	{
		GameObject go = new GameObject( name );
		go.transform.SetParent( parent.transform, false );
		return go;
	}

	[Fact]
	public void AlertFadesInFiresItsCallbackOnceAndFadesOut()
	{
		GameObject go = Program.NewObject( "Alert" );
		UIPanel panel = go.AddComponent<UIPanel>();
		AlertPanelScript alert = go.AddComponent<AlertPanelScript>();
		alert.title = Child( "Title", go ).AddComponent<UILabel>();
		alert.description = Child( "Description", go ).AddComponent<UILabel>();
		alert.tickButton = Child( "Tick", go );
		alert.crossButton = Child( "Cross", go );
		go.SetActive( true );
		Engine.Step( 0.1f );
		// Activated with no alert pending, the panel turns its own object off within a frame.
		Assert.False( go.activeSelf );

		int ticks = 0;
		alert.Alert( "Title", "Description", () => ticks++, null );
		Assert.Equal( "Description", alert.description.text );
		Assert.True( alert.tickButton.activeSelf );
		// With no cross callback the cross button is hidden, and the tick button shows for the
		// tick callback.
		Assert.False( alert.crossButton.activeSelf );
		Time.timeScale = 0;
		Engine.Step( 0.5f );
		// With timeScale 0 the fade still advances and is halfway after 0.5 s; a tick sent during
		// the fade-in is ignored.
		Assert.Equal( 0.5f, panel.alpha, 3 );
		alert.OnTick();
		Assert.Equal( 0, ticks );

		Engine.Step( 0.5f );
		alert.OnTick();
		alert.OnTick();
		// After the one-second fade-in a tick fires its callback once, and a repeated tick does
		// not fire it again.
		Assert.Equal( 1, ticks );
		Engine.Step( 0.5f );
		Assert.True( go.activeSelf );
		Engine.Step( 0.5f );
		// Fading out also takes a second: still active at 0.5 s, off at 1 s.
		Assert.False( go.activeSelf );

		alert.Alert( "First", "", null, () => alert.Alert( "Second", "Chained", () => ticks++, null ) );
		Engine.Step( 1 );
		alert.OnCross();
		Engine.Step( 1 );
		// The cross callback opens a second alert, which is fully on a second later and answers
		// its own tick.
		Assert.Equal( AlertPanelScript.EState.On, alert.state );
		alert.OnTick();
		Assert.Equal( 2, ticks );
	}

	static BackgroundLoadManagerScript Loader()
	{
		GameObject go = Program.NewObject( "Loader" );
		BackgroundLoadManagerScript loader = go.AddComponent<BackgroundLoadManagerScript>();
		go.SetActive( true );
		return loader;
	}

	[Fact]
	public void FilesLoadOneAtATimeInQueueOrder()
	{
		string second = Path.Combine( Application.temporaryCachePath, "second.txt" );
		File.WriteAllText( Path.Combine( Application.temporaryCachePath, "first.txt" ), "one" );
		File.WriteAllText( second, "two" );
		BackgroundLoadManagerScript loader = Loader();
		List<string> loaded = new List<string>();
		Assert.True( loader.LoadFile( "first.txt", ( file, success ) => loaded.Add( file + success ) ) );
		Assert.True( loader.LoadFile( "second.txt", ( file, success ) => loaded.Add( file + success ) ) );
		Engine.Step( Play.frame );
		// One queued file finishes per frame, in queue order.
		Assert.Equal( new[] { "first.txtTrue" }, loaded );
		Engine.Step( Play.frame );
		Assert.Equal( new[] { "first.txtTrue", "second.txtTrue" }, loaded );

		DateTime lastModified;
		Assert.Equal( "two", Encoding.UTF8.GetString( loader.GetFileData( "second.txt", out lastModified ).bytes ) );
		Assert.Equal( File.GetLastWriteTime( second ), lastModified );
		loader.LoadFile( "second.txt", ( file, success ) => loaded.Add( "again" ) );
		// Asking again for a loaded file calls back at once, without waiting for a frame.
		Assert.Equal( "again", loaded.Last() );
		loader.UnloadFile( "second.txt" );
		Assert.Null( loader.GetFileData( "second.txt", out lastModified ) );
	}

	[Fact]
	public void MissingFileIsRefusedAndVanishedFileCallsBackFalse()
	{
		string gone = Path.Combine( Application.temporaryCachePath, "gone.txt" );
		File.WriteAllText( gone, "gone" );
		BackgroundLoadManagerScript loader = Loader();
		List<bool> results = new List<bool>();
		// A file that does not exist is refused with false and never calls back. A file deleted
		// after queueing calls back false and is no longer pending.
		Assert.False( loader.LoadFile( "missing.txt", ( file, success ) => results.Add( success ) ) );
		Assert.True( loader.LoadFile( "gone.txt", ( file, success ) => results.Add( success ) ) );
		File.Delete( gone );
		Engine.Step( Play.frame );
		Engine.Step( Play.frame );
		Assert.Equal( new[] { false }, results );
		Assert.False( loader.PendingLoad( "gone.txt" ) );
	}

	[Fact]
	public void ActiveChildrenAreSpacedEvenlyAboutTheCentre()
	{
		GameObject row = Program.NewObject( "Row" );
		row.AddComponent<AutoLayoutScript>().spaceMultiplier = 1;
		GameObject[] children = new[] { 2.0f, 0.0f, 1.0f }.Select( x => Child( "Item", row ) ).ToArray();
		children[0].transform.localPosition = new Vector3( 2, 0, 0 );
		children[2].transform.localPosition = new Vector3( 1, 0, 0 );
		row.SetActive( true );
		Engine.Step( Play.frame );
		Assert.Equal( new[] { 2.0f, 0.0f, 1.0f }, children.Select( c => c.transform.localPosition.x ) );

		children[1].SetActive( false );
		Engine.Step( Play.frame );
		Assert.Equal( new[] { 2.0f, 0.0f }, new[] { children[0], children[2] }.Select( c => c.transform.localPosition.x ) );
	}

	[Fact]
	public void CameraEasesInUnscaledTimeAndSettingSizeSnaps()
	{
		GameObject go = Program.NewObject( "Camera" );
		Camera camera = go.AddComponent<Camera>();
		CameraScript cameraScript = go.AddComponent<CameraScript>();
		go.SetActive( true );
		Engine.Step( Play.frame );
		Time.timeScale = 0;
		cameraScript.desiredSize = 10;
		cameraScript.desiredOffsetToObject = new Vector3( 0, 0, 10 );
		Engine.Step( 0.25f );
		// Easing runs on unscaled time: a quarter second covers a quarter of each distance, so
		// size 5 + (10 − 5) × 0.25 = 6.25 from the stub's default of 5, and offset 10 × 0.25 =
		// 2.5.
		Assert.Equal( 6.25f, camera.orthographicSize, 3 );
		Assert.Equal( 2.5f, cameraScript.offsetToObject.z, 3 );

		cameraScript.size = 3;
		Engine.Step( 0.25f );
		// Setting size jumps straight there and holds through the next frame, so it also replaces
		// the eased target.
		Assert.Equal( 3, camera.orthographicSize, 3 );

		GameObject second = Program.NewObject( "Second camera" );
		second.AddComponent<Camera>();
		second.AddComponent<CameraScript>();
		second.SetActive( true );
		// A second CameraScript destroys its own object on activation, so that object compares
		// equal to null and the first stays the instance.
		Assert.True( second == null );
		Assert.Same( cameraScript, CameraScript.instance );
	}

	[Fact]
	public void ViewportCameraFollowsItsAnchors()
	{
		GameObject main = Program.NewObject( "Main Camera" );
		main.tag = "MainCamera";
		Camera mainCamera = main.AddComponent<Camera>();
		main.SetActive( true );
		GameObject topLeft = new GameObject( "Top left" );
		topLeft.transform.localPosition = mainCamera.ViewportToWorldPoint( new Vector3( 0.1f, 0.75f, 10 ) );
		GameObject bottomRight = new GameObject( "Bottom right" );
		bottomRight.transform.localPosition = mainCamera.ViewportToWorldPoint( new Vector3( 0.5f, 0.25f, 10 ) );

		GameObject go = Program.NewObject( "UI camera" );
		Camera camera = go.AddComponent<Camera>();
		UIViewport viewport = go.AddComponent<UIViewport>();
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		viewport.fullSize = 2;
		go.SetActive( true );
		Engine.Step( Play.frame );
		// The rect spans the anchors' viewport points: x 0.1, y 0.25, width 0.5 − 0.1 = 0.4 and
		// height 0.75 − 0.25 = 0.5.
		Assert.Equal( new[] { 0.1f, 0.25f, 0.4f, 0.5f }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height }.Select( v => (float)Math.Round( v, 4 ) ) );
		Assert.Equal( 1, camera.orthographicSize, 3 );
		Assert.True( camera.enabled );

		topLeft.SetActive( false );
		Engine.Step( Play.frame );
		// An inactive anchor turns the UI camera off.
		Assert.False( camera.enabled );
	}

	[Fact]
	public void SoundFollowsTheSettingAndAMissingClipIsIgnored()
	{
		GameObject go = Program.NewObject( "Sound" );
		AudioSource effects = go.AddComponent<AudioSource>();
		go.AddComponent<SFXControllerScript>();
		go.SetActive( true );
		GameObject animated = Program.NewObject( "Animated" );
		AudioSource source = animated.AddComponent<AudioSource>();
		animated.AddComponent<AudioSourceController>();
		AnimatorAudioController animator = animated.AddComponent<AnimatorAudioController>();
		animated.SetActive( true );

		PlayerPrefs.SetInt( "SFXEnabled", 0 );
		Engine.Step( Play.frame );
		// With SFXEnabled at 0, the controller disables the animated object's source within a
		// frame, and PlaySound starts nothing on the Sound object's source.
		Assert.False( source.enabled );
		animator.PlaySound( new AudioClip() );
		Assert.False( effects.isPlaying );

		PlayerPrefs.SetInt( "SFXEnabled", 1 );
		Engine.Step( Play.frame );
		Assert.True( source.enabled );
		animator.PlaySound( null );
		// With sound on, a null clip is skipped and a real clip plays on the Sound object's
		// source.
		Assert.False( effects.isPlaying );
		animator.PlaySound( new AudioClip() );
		Assert.True( effects.isPlaying );
	}
}
