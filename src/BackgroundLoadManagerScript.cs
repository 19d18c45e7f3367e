using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

//Class containing information about the requested load item
public class LoadItem
{
	public string file;
	public LoadCallback callback;

	public WWW www;

	public bool loaded;
	public DateTime lastModified;
}

public class BackgroundLoadManagerScript : MonoBehaviour
{
	public bool debugOutput;

	private List<LoadItem> loadQueue = new List<LoadItem>();

	private bool loading;
	private LoadItem itemBeingLoaded;

	private string localStorageDir;

	private string wwwFileRoot = "file:///";

	public static BackgroundLoadManagerScript instance { get; private set; }
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			//Singleton never dies
			DontDestroyOnLoad(gameObject);

			// Files are read only from the temporary cache folder; file names are relative to it.
			localStorageDir = Application.temporaryCachePath + "/";
		}
	}

	void Start()
	{
	}
	
	void Update()
	{
		//Only begin to load a new item if don't have one loading
		if( loading == false )
		{
			LoadItem itemToLoad = GetNextItemToLoad();
			if( itemToLoad != null )
			{
				//We have another item to load, begin the process
				StartCoroutine( StartLoading( itemToLoad ) );
			}
		}
	}

	IEnumerator StartLoading( LoadItem item )
	{
		loading = true;

		itemBeingLoaded = item;

		if( Debug.isDebugBuild == true && debugOutput == true )
		{
			Debug.Log( "BackgroundLoadManagerScript: Started loading: " + item.file );
		}

		//Start loading the file
		item.www = new WWW( wwwFileRoot + localStorageDir + item.file );
		// The coroutine waits here until the WWW request is done.
		yield return item.www;

		if( string.IsNullOrEmpty( item.www.error ) == true )
		{
			if( Debug.isDebugBuild == true && debugOutput == true )
			{
				Debug.Log( "BackgroundLoadManagerScript: Finished loading: " + item.file );
			}
			
			item.loaded = true;

			//Fire callback
			if (item.callback != null)
			{
				item.callback( item.file, true );
			}
		}
		else
		{
			if( Debug.isDebugBuild == true && debugOutput == true )
			{
				Debug.Log( "BackgroundLoadManagerScript: Error loading: " + item.file + ", " + item.www.error );
			}
			
			//Remove loaded item
			UnloadFile( item.file );
			
			//Fire callback
			if (item.callback != null)
			{
				item.callback( item.file, false );
			}
		}

		//Clear item being loaded and flag as finished
		itemBeingLoaded = null;
		// Clearing the flag lets Update start the next queued item on a later frame.
		loading = false;
	}

	LoadItem GetNextItemToLoad()
	{
		//Return the next item to load, we return the first in the queue, so the order in which items are added to the list is the order they are loaded
		foreach( LoadItem item in loadQueue )
		{
			//If not loaded return it
			if( item.loaded == false )
			{
				// Loaded items stay in the queue as a cache, so this is a linear scan over
				// everything ever loaded.
				return item;
			}
		}

		//No items to load
		return null;
	}

	public bool LoadFile( string file, LoadCallback callback )
	{
		//Check to see if we're loading this, or have loaded it before in which case we just call the callback, the callback wont ever be fired if the file exists but is yet to load
		LoadItem item = GetItemByFile( file );
		if( item != null )
		{
			if ( callback != null )
			{
				//Check if the item has already loaded, so we can respond back immediately
				if( item.loaded == true )
				{
					// An item already loaded calls back straight away, inside this call.
					callback( file, true );
				}
				else
				{
					//Multiple callbacks could be passed in if multiple objects wanted to us this file, add it to the list
					item.callback += callback;
				}
			}

			//Already loaded item, just return true
			return true;
		}

		//Check if the file even exists
		if( File.Exists( localStorageDir + file ) == false )
		{
			// Only a missing file returns false, and then no callback ever fires.
			return false;
		}

		//File exists, need to load it, setup the loading structure and add it to the load queue
		LoadItem loadItem = new LoadItem();
		loadItem.file = file;
		loadItem.callback = callback;
		loadItem.lastModified = File.GetLastWriteTime( localStorageDir + file );
		loadQueue.Add( loadItem );

		return true;
	}

	public void UnloadFile( string file )
	{
		LoadItem item = GetItemByFile( file );
		if( item != null )
		{
			//Free up www item
			if( item.www != null)
			{
				// Disposing the request frees its data; any WWW handed out by GetFileData for this
				// file becomes unusable.
				item.www.Dispose();
			}

			loadQueue.Remove( item );
		}
	}

	public WWW GetFileData( string file, out DateTime lastModified )
	{
		LoadItem item = GetItemByFile( file );
		if( item != null && item.loaded == true )
		{
			lastModified = item.lastModified;
			return item.www;
		}

		//File not loaded or available
		lastModified = DateTime.Today;
		return null;
	}

	LoadItem GetItemByFile( string file )
	{
		//Find and return any LoadItem's with the specified 'file'
		foreach( LoadItem item in loadQueue )
		{
			// Uses culture-sensitive string comparison for file names.
			if( item.file.CompareTo( file ) == 0 )
			{
				return item;
			}
		}

		return null;
	}

	public bool IsLoading()
	{
		return loading;
	}

	public bool IsLoading( string file )
	{
		if( loading == true && itemBeingLoaded != null && itemBeingLoaded.file.CompareTo( file ) == 0 )
		{
			return true;
		}

		return false;
	}

	public bool PendingLoad( string file )
	{
		LoadItem item = GetItemByFile( file );

		return ( item != null && item.loaded == false );
	}
}
