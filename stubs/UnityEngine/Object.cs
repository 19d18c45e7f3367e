// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): a plain scene held in memory, run frame by frame by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return ( aNull || bNull ) ? ( aNull && bNull ) : ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		/// <summary>
		/// Destruction happens at once in this stub: the object compares equal to null and leaves
		/// its parent and Engine.objects immediately, whereas Unity waits until the end of the
		/// current frame.
		/// </summary>
		public static void Destroy( Object obj )
		{
			GameObject go = obj as GameObject;
			if( go != null )
			{
				go.DestroyTree();
			}
			else
			{
				Component component = (Component)obj;
				component.destroyed = true;
				component.gameObject.components.Remove( component );
			}
		}

		/// <summary>
		/// Empty in this stub, so the call has no effect, whereas Unity keeps the object alive when
		/// a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad( Object obj )
		{
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where( go => go.activeInHierarchy ).SelectMany( go => go.components.OfType<T>() ).ToArray();
		}

		// Copies the hierarchy and its components' public fields; references into the copied
		// hierarchy point into the copy.
		public static T Instantiate<T>( T original ) where T : Object
		{
			// The copy keeps the source's name, whereas Unity appends "(Clone)". Only public
			// fields are copied, so private fields marked SerializeField keep their defaults,
			// unlike Unity.
			GameObject source = original as GameObject ?? ( (Component)(object)original ).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree( null, copies );
			foreach( KeyValuePair<Object, Object> pair in copies.Where( p => p.Key is Component ) )
			{
				for( Type type = pair.Key.GetType(); type != typeof( Component ); type = type.BaseType )
				{
					foreach( FieldInfo field in type.GetFields( BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly ) )
					{
						field.SetValue( pair.Value, Remap( field.GetValue( pair.Key ), copies ) );
					}
				}
			}
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			copy.SetActive( source.activeSelf );
			return (T)copies[original];
		}

		static object Remap( object value, Dictionary<Object, Object> copies )
		{
			Object obj = value as Object;
			Array array = value as Array;
			if( obj != null && copies.ContainsKey( obj ) )
			{
				return copies[obj];
			}
			if( array != null )
			{
				array = (Array)array.Clone();
				for( int i = 0; i < array.Length; i++ )
				{
					array.SetValue( Remap( array.GetValue( i ), copies ), i );
				}
			}
			return array ?? value;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject( string name = "GameObject" )
		{
			this.name = name;
			transform = new Transform();
			Attach( transform );
			Engine.objects.Add( this );
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}

		public void SetActive( bool value )
		{
			active = value;
			Wake();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach( component );
			Wake();
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInParent<T>() where T : class
		{
			for( Transform t = transform; t != null; t = t.parent )
			{
				T component = t.gameObject.GetComponent<T>();
				if( component != null )
				{
					return component;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) where T : class
		{
			List<T> found = new List<T>();
			Collect( found, includeInactive );
			return found.ToArray();
		}

		void Collect<T>( List<T> found, bool includeInactive ) where T : class
		{
			if( includeInactive || activeInHierarchy )
			{
				found.AddRange( components.OfType<T>() );
				foreach( Transform child in transform.children )
				{
					child.gameObject.Collect( found, includeInactive );
				}
			}
		}

		void Attach( Component component )
		{
			component.owner = this;
			components.Add( component );
		}

		// Awake runs once, when a behaviour's object is first active in the hierarchy.
		internal void Wake()
		{
			foreach( MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray() )
			{
				if( activeInHierarchy && !behaviour.destroyed && !behaviour.awoken )
				{
					behaviour.awoken = true;
					Engine.Send( behaviour, "Awake" );
				}
			}
			foreach( Transform child in transform.children.ToArray() )
			{
				child.gameObject.Wake();
			}
		}

		internal GameObject CopyTree( Transform parent, Dictionary<Object, Object> copies )
		{
			GameObject copy = new GameObject( name );
			copy.tag = tag;
			// the copy's root stays inactive until its fields are set, so Awake sees them
			copy.active = parent != null && active;
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach( Component component in components.Where( c => !( c is Transform ) ) )
			{
				Component componentCopy = (Component)Activator.CreateInstance( component.GetType() );
				copy.Attach( componentCopy );
				copies[component] = componentCopy;
			}
			copy.transform.SetParent( parent, false );
			foreach( Transform child in transform.children )
			{
				child.gameObject.CopyTree( copy.transform, copies );
			}
			return copy;
		}

		internal void DestroyTree()
		{
			destroyed = true;
			components.ForEach( c => c.destroyed = true );
			Engine.objects.Remove( this );
			transform.SetParent( null, false );
			transform.children.ToList().ForEach( child => child.gameObject.DestroyTree() );
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : class
		{
			return owner.GetComponentInParent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) where T : class
		{
			return owner.GetComponentsInChildren<T>( includeInactive );
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it sends no OnEnable or OnDisable, unlike
		/// Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<IEnumerator> coroutines = new List<IEnumerator>();

		// Runs the routine up to its first yield; Engine resumes it once a frame.
		public void StartCoroutine( IEnumerator routine )
		{
			if( routine.MoveNext() )
			{
				coroutines.Add( routine );
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale( parent.lossyScale, localPosition ); }
			set { localPosition = parent == null ? value : Vector3.Scale( Inverse( parent.lossyScale ), Quaternion.Inverse( parent.rotation ) * ( value - parent.position ) ); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale( parent.lossyScale, localScale ); }
		}

		static Vector3 Inverse( Vector3 scale )
		{
			return new Vector3( 1 / scale.x, 1 / scale.y, 1 / scale.z );
		}

		public void SetParent( Transform newParent, bool worldPositionStays )
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if( parentTransform != null )
			{
				parentTransform.children.Remove( this );
			}
			parentTransform = newParent;
			if( newParent != null )
			{
				newParent.children.Add( this );
			}
			if( worldPositionStays )
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			gameObject.Wake();
		}

		public void Rotate( Vector3 eulers )
		{
			localRotation = localRotation * Quaternion.Euler( eulers );
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
