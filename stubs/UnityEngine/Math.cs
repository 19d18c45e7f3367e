// Stand-in for Unity's maths types: Vector3, Quaternion, Mathf, Random, Rect, Ray and Plane.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 back { get { return new Vector3( 0, 0, -1 ); } }

		public float sqrMagnitude { get { return Dot( this, this ); } }
		public float magnitude { get { return Mathf.Sqrt( sqrMagnitude ); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { return a + ( b - a ) * Mathf.Clamp( t, 0, 1 ); }

		public override string ToString()
		{
			return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z );
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion( a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			return 2 * Vector3.Dot( u, v ) * u + ( q.w * q.w - Vector3.Dot( u, u ) ) * v + 2 * q.w * Vector3.Cross( u, v );
		}

		public static Quaternion Inverse( Quaternion q )
		{
			return new Quaternion( -q.x, -q.y, -q.z, q.w );
		}

		public static Quaternion AngleAxis( float angle, Vector3 axis )
		{
			float half = angle * Mathf.Deg2Rad * 0.5f;
			Vector3 v = axis.normalized * (float)Math.Sin( half );
			return new Quaternion( v.x, v.y, v.z, (float)Math.Cos( half ) );
		}

		// Unity's order: z, then x, then y.
		public static Quaternion Euler( Vector3 euler )
		{
			return AngleAxis( euler.y, Vector3.up ) * AngleAxis( euler.x, Vector3.right ) * AngleAxis( euler.z, Vector3.forward );
		}

		// Gives identity for a zero forward.
		public static Quaternion LookRotation( Vector3 forward, Vector3 upwards )
		{
			if( forward.sqrMagnitude < 1e-10f )
			{
				return identity;
			}
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross( upwards, f ).normalized;
			if( r.sqrMagnitude < 0.5f )
			{
				r = Vector3.Cross( Vector3.forward, f ).sqrMagnitude > 1e-6f ? Vector3.Cross( Vector3.forward, f ).normalized : Vector3.right;
			}
			Vector3 u = Vector3.Cross( f, r );
			float trace = r.x + u.y + f.z;
			if( trace > 0 )
			{
				float s = Mathf.Sqrt( trace + 1 ) * 2;
				return new Quaternion( ( u.z - f.y ) / s, ( f.x - r.z ) / s, ( r.y - u.x ) / s, s / 4 );
			}
			if( r.x > u.y && r.x > f.z )
			{
				float s = Mathf.Sqrt( 1 + r.x - u.y - f.z ) * 2;
				return new Quaternion( s / 4, ( u.x + r.y ) / s, ( f.x + r.z ) / s, ( u.z - f.y ) / s );
			}
			if( u.y > f.z )
			{
				float s = Mathf.Sqrt( 1 + u.y - r.x - f.z ) * 2;
				return new Quaternion( ( u.x + r.y ) / s, s / 4, ( f.y + u.z ) / s, ( f.x - r.z ) / s );
			}
			float t = Mathf.Sqrt( 1 + f.z - r.x - u.y ) * 2;
			return new Quaternion( ( f.x + r.z ) / t, ( f.y + u.z ) / t, t / 4, ( r.y - u.x ) / t );
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;

		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp( t, 0, 1 ); }
		public static float Clamp( float value, float min, float max ) { return Math.Min( Math.Max( value, min ), max ); }
		public static float Max( float a, float b ) { return Math.Max( a, b ); }
		public static float Min( float a, float b ) { return Math.Min( a, b ); }
		public static int Min( int a, int b ) { return Math.Min( a, b ); }
		public static float Pow( float f, float p ) { return (float)Math.Pow( f, p ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Sqrt( float f ) { return (float)Math.Sqrt( f ); }
		/// <summary>
		/// Unity clamps this result to the range 0 to length; this stub returns the raw remainder.
		/// </summary>
		public static float Repeat( float t, float length ) { return t - (float)Math.Floor( t / length ) * length; }
		public static float PingPong( float t, float length ) { return length - Math.Abs( Repeat( t, length * 2 ) - length ); }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random( 1 );

		// Both ends included.
		public static float Range( float min, float max )
		{
			// NextDouble stays below 1, so this stub never returns max itself, while Unity's float
			// Range can.
			return min + (float)generator.NextDouble() * ( max - min );
		}

		// max excluded; gives min when the range is empty.
		public static int Range( int min, int max )
		{
			return max > min ? generator.Next( min, max ) : min;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static bool operator ==( Rect a, Rect b ) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=( Rect a, Rect b ) { return !( a == b ); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray( Vector3 origin, Vector3 direction )
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint( float distance )
		{
			return origin + direction * distance;
		}
	}

	/// <summary>
	/// This stub has no constructors, unlike Unity's Plane, so normal and distance are set
	/// directly.
	/// </summary>
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public bool Raycast( Ray ray, out float enter )
		{
			float along = Vector3.Dot( ray.direction, normal );
			enter = along == 0 ? 0 : -( Vector3.Dot( ray.origin, normal ) + distance ) / along;
			return along != 0 && enter > 0;
		}
	}
}
