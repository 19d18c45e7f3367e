// Stand-in for Unity's physics and camera: gravity, rigidbody motion, raycasts against sphere
// colliders, and a perspective camera.
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only two of Unity's four force modes exist here; Force and Acceleration are absent.
	/// </summary>
	public enum ForceMode
	{
		Impulse,
		VelocityChange
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3( 0, -9.81f, 0 );

		// Nearest active sphere collider the ray enters within maxDistance.
		public static bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance )
		{
			hitInfo = new RaycastHit();
			foreach( SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>() )
			{
				Vector3 toCentre = sphere.transform.position - ray.origin;
				float along = Vector3.Dot( toCentre, ray.direction );
				float missSqr = toCentre.sqrMagnitude - along * along;
				float distance = along - Mathf.Sqrt( Mathf.Max( 0, sphere.radius * sphere.radius - missSqr ) );
				if( missSqr <= sphere.radius * sphere.radius && distance >= 0 && distance <= maxDistance && ( hitInfo.collider == null || distance < hitInfo.distance ) )
				{
					hitInfo.collider = sphere;
					hitInfo.distance = distance;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Collider : Component
	{
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;

		// The position only matters for spin, which is not simulated.
		public void AddForceAtPosition( Vector3 force, Vector3 position, ForceMode mode )
		{
			velocity += mode == ForceMode.Impulse ? force / mass : force;
		}

		/// <summary>
		/// Sets the rotation at once through the transform, whereas Unity applies MoveRotation
		/// during the next physics step.
		/// </summary>
		public void MoveRotation( Quaternion rotation )
		{
			transform.rotation = rotation;
		}

		// A non-kinematic body falls under gravity and moves by its velocity.
		internal void Move( float deltaTime )
		{
			if( !isKinematic )
			{
				transform.position += velocity * deltaTime + Physics.gravity * ( 0.5f * deltaTime * deltaTime );
				velocity += Physics.gravity * deltaTime;
			}
		}
	}

	// Perspective projection from fieldOfView, nearClipPlane and the screen's aspect; rect and
	// orthographicSize are plain values.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float orthographicSize = 5;
		public Rect rect = new Rect( 0, 0, 1, 1 );

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault( c => c.enabled && c.tag == "MainCamera" ); }
		}

		float HalfHeight( float depth )
		{
			return (float)System.Math.Tan( fieldOfView * 0.5f * Mathf.Deg2Rad ) * depth;
		}

		/// <summary>
		/// Taken from the whole screen, whereas Unity uses the aspect of the camera's own pixel
		/// rect, so a camera with a smaller rect projects differently here.
		/// </summary>
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint( Vector3 position )
		{
			Vector3 local = Quaternion.Inverse( transform.rotation ) * ( position - transform.position );
			float halfHeight = HalfHeight( local.z );
			return new Vector3( 0.5f + local.x / ( halfHeight * Aspect ) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z );
		}

		public Vector3 ViewportToWorldPoint( Vector3 position )
		{
			float halfHeight = HalfHeight( position.z );
			Vector3 local = new Vector3( ( position.x - 0.5f ) * 2 * halfHeight * Aspect, ( position.y - 0.5f ) * 2 * halfHeight, position.z );
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			Vector3 viewport = WorldToViewportPoint( position );
			return new Vector3( viewport.x * Screen.width, viewport.y * Screen.height, viewport.z );
		}

		public Ray ScreenPointToRay( Vector3 position )
		{
			Vector3 point = ViewportToWorldPoint( new Vector3( position.x / Screen.width, position.y / Screen.height, 1 ) );
			return new Ray( transform.position, point - transform.position );
		}
	}
}
