// Stand-in for the Unity host: Engine runs frames of the scene held in memory (Unity has no
// public call for this), with Time, Input, Screen, Application, Debug and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();

		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static bool tapPending;
		static Vector3 tapPoint;

		// Calls a script's message (Awake, Start, Update, LateUpdate), public or private.
		internal static void Send( MonoBehaviour behaviour, string message )
		{
			string key = behaviour.GetType().FullName + "." + message;
			MethodInfo method;
			if( !messages.TryGetValue( key, out method ) )
			{
				messages[key] = method = behaviour.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null );
			}
			if( method != null )
			{
				method.Invoke( behaviour, BindingFlags.DoNotWrapExceptions, null, null, null );
			}
		}

		static bool Running( MonoBehaviour behaviour )
		{
			return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void SendToStarted( MonoBehaviour[] behaviours, string message )
		{
			foreach( MonoBehaviour behaviour in behaviours.Where( b => b.started ) )
			{
				if( Running( behaviour ) )
				{
					Send( behaviour, message );
				}
			}
		}

		// One frame: Start, Update, coroutines, rigidbody motion, LateUpdate.
		public static void Step( float seconds )
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Input.mouseDown = tapPending;
			Input.mousePosition = tapPoint;
			tapPending = false;

			MonoBehaviour[] behaviours = objects.SelectMany( go => go.components.OfType<MonoBehaviour>() ).ToArray();
			foreach( MonoBehaviour behaviour in behaviours.Where( b => !b.started ) )
			{
				if( Running( behaviour ) )
				{
					behaviour.started = true;
					Send( behaviour, "Start" );
				}
			}
			SendToStarted( behaviours, "Update" );
			foreach( MonoBehaviour behaviour in behaviours.Where( b => b.coroutines.Count > 0 ) )
			{
				foreach( IEnumerator routine in behaviour.coroutines.ToArray() )
				{
					if( Running( behaviour ) && !routine.MoveNext() )
					{
						behaviour.coroutines.Remove( routine );
					}
				}
			}
			foreach( Rigidbody body in Object.FindObjectsOfType<Rigidbody>() )
			{
				body.Move( Time.deltaTime );
			}
			SendToStarted( behaviours, "LateUpdate" );
			Input.mouseDown = false;
		}

		// The next frame sees a mouse press at this screen point.
		public static void Tap( Vector3 screenPoint )
		{
			tapPending = true;
			tapPoint = screenPoint;
		}

		// Destroys every object and resets time, PlayerPrefs and the random sequence.
		public static void Clear()
		{
			objects.ToList().ForEach( go => go.DestroyTree() );
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			Random.generator = new System.Random( 1 );
			tapPending = false;
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static bool mouseDown;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown( int button )
		{
			return button == 0 && mouseDown;
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Application
	{
		public static string temporaryCachePath
		{
			get { return Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "UnityTemporaryCache" ) ).FullName; }
		}
	}

	// The log goes to standard error.
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log( object message )
		{
			Console.Error.WriteLine( message );
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt( string key, int defaultValue = 0 )
		{
			int value;
			return values.TryGetValue( key, out value ) ? value : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			values[key] = value;
		}
	}

	// Reads a file:// address (the only kind used here) for real, at once.
	public class WWW : IDisposable
	{
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public WWW( string url )
		{
			try
			{
				bytes = File.ReadAllBytes( url.Substring( "file://".Length ) );
			}
			catch( Exception e )
			{
				error = e.Message;
			}
		}

		public void Dispose()
		{
			bytes = null;
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute( string header ) { }
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent( Type type ) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName ) { }
	}
}

namespace UnityEngine.SceneManagement
{
	// Scenes are not written here: a load request is only recorded in the log.
	public static class SceneManager
	{
		public static void LoadSceneAsync( string sceneName )
		{
			Debug.Log( "LoadSceneAsync: " + sceneName );
		}
	}
}
