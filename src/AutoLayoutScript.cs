using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spaces active children evenly around the centre of the starting row, widening the gaps as
/// children are hidden.
/// </summary>
public class AutoLayoutScript : MonoBehaviour
{
	public float spaceMultiplier;

	private List<GameObject> childObjects = new List<GameObject>();

	private float center;
	private float minXSpacing;

	void Start()
	{
		//List all children sorted in ascending local x position
		foreach( Transform child in transform )
		{
			if( child.gameObject != this.gameObject )
			{
				childObjects.Add( child.gameObject );
			}
		}

		childObjects.Sort( delegate(GameObject x, GameObject y) {
			// Order is fixed once at start from the first x positions; later moves do not re-sort.
			return x.transform.localPosition.x.CompareTo( y.transform.localPosition.x ); } );

		//Calculate centre
		center = (childObjects[0].transform.localPosition.x + childObjects[childObjects.Count - 1].transform.localPosition.x) * 0.5f;

		//Minimum distance between two adjacent children
		minXSpacing = childObjects[childObjects.Count - 1].transform.localPosition.x - childObjects[0].transform.localPosition.x;
		if( childObjects.Count > 1 )
		{
			minXSpacing /= (childObjects.Count - 1);
		}
	}

	void Update()
	{
		//Count number of enabled children
		int numEnabledChildren = 0;
		foreach( GameObject child in childObjects )
		{
			if( child.activeSelf == true )
			{
				numEnabledChildren++;
			}
		}

		//Intervals = numEnabledChildren - 1
		int intervals = numEnabledChildren - 1;

		//If no children enabled don't bother
		if( numEnabledChildren == 0 )
		{
			return;
		}

		//Work out current x spacing
		float xSpacing = minXSpacing + (spaceMultiplier * (childObjects.Count - numEnabledChildren));

		//Calculate total width between children
		float totalWidth = xSpacing * intervals;

		//Calculate position to start child placement (local positions with centre as origin)
		float pos = center - (totalWidth * 0.5f);

		//Place children
		foreach( GameObject child in childObjects )
		{
			if( child.activeSelf == true )
			{
				child.transform.localPosition = new Vector3( pos, child.transform.localPosition.y, child.transform.localPosition.z );
				pos += xSpacing;
			}
		}
	}
}
