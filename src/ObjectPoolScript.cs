using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of copies of a prefab, made inactive at Awake and handed out and taken back during play
/// instead of being created and destroyed.
/// </summary>
public class ObjectPoolScript : MonoBehaviour
{
	public GameObject prefab;
	public int size;

	private List<GameObject> objects = new List<GameObject>();

	void Awake()
	{
		//Make the starting copies, inactive, under the pool
		for( int i = 0; i < size; i++ )
		{
			CreateObject().SetActive( false );
		}
	}

	GameObject CreateObject()
	{
		GameObject obj = Instantiate( prefab );
		obj.transform.SetParent( transform, false );
		objects.Add( obj );
		return obj;
	}

	public GameObject GetFreeObject( bool grow = true )
	{
		//Hand out the first copy that is not in use
		foreach( GameObject obj in objects )
		{
			if( obj.activeSelf == false )
			{
				obj.SetActive( true );
				return obj;
			}
		}

		//None free, make one more if we may
		if( grow == true )
		{
			GameObject obj = CreateObject();
			obj.SetActive( true );
			return obj;
		}

		return null;
	}

	public void ReleaseObject( GameObject obj )
	{
		obj.SetActive( false );
	}
}
