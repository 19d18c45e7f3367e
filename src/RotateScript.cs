using UnityEngine;

/// <summary>
/// Spins its object by rotateSpeed degrees a second about each axis.
/// </summary>
public class RotateScript : MonoBehaviour
{
	public Vector3 rotateSpeed;

	void Update()
	{
		transform.Rotate( rotateSpeed * Time.deltaTime );
	}
}
