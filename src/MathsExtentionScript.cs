using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Maths helpers and extensions shared by the game scripts.
/// </summary>
public static class MathsExtentionScript
{
	/// <summary>
	/// Launch velocity that carries a projectile from 'from' to 'to' in exactly 'time' seconds
	/// under 'gravity'.
	/// </summary>
	public static Vector3 GetVelocityForProjectileConstantTime( Vector3 from, Vector3 to, float time, Vector3 gravity )
	{
		return ( to - from ) / time - gravity * time * 0.5f;
	}

	/// <summary>
	/// Rotates the vector by angle degrees about axis.
	/// </summary>
	public static Vector3 RotateAround( this Vector3 vector, Vector3 axis, float angle )
	{
		return Quaternion.AngleAxis( angle, axis ) * vector;
	}

	/// <summary>
	/// Fisher-Yates shuffle in place.
	/// </summary>
	public static void Shuffle<T>( this List<T> list )
	{
		for( int i = list.Count - 1; i > 0; i-- )
		{
			int j = Random.Range( 0, i + 1 );
			T item = list[i];
			list[i] = list[j];
			list[j] = item;
		}
	}
}
