/*
 * Keeps one camera reachable through a static instance and eases its orthographic size and a
 * stored offset toward target values each LateUpdate. The easing uses unscaled time, so it
 * continues while time is paused.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
	
	public static CameraScript instance { get; private set; }
	
	void Awake()
	{
		// A later copy destroys its own GameObject, so instance keeps pointing at the first.
		if (instance != null) {
			Object.Destroy(gameObject);
			return;
		}
		
		instance = this;
		myCamera = GetComponent<Camera>();
		desiredSize = myCamera.orthographicSize;
	}
	
	
	public Vector3 desiredOffsetToObject { get; set; }
	public Vector3 offsetToObject { get; set; }
	public Vector3 originalOffsetToObject { get; private set; }
	
	Camera myCamera;
	
	public float desiredSize { get; set; }
	public float size { 
		get {
			return myCamera.orthographicSize;
		}
		set {
			// Also moves desiredSize, so the new size takes hold at once with nothing left to
			// ease.
			desiredSize = myCamera.orthographicSize = value;
		}
	}
	
	public float cameraLerp = 1;
	
	void Start () {
		originalOffsetToObject = offsetToObject;
		desiredOffsetToObject = offsetToObject;
	}
	
	void Update () {

	}
	
	void LateUpdate() {

		// The fraction per frame is cameraLerp times frame time; cameraLerp 1 at 60 fps closes
		// about 1/60 of the gap.
		this.myCamera.orthographicSize = Mathf.Lerp(this.myCamera.orthographicSize, this.desiredSize, this.cameraLerp * Time.unscaledDeltaTime);
		this.offsetToObject = Vector3.Lerp(this.offsetToObject, this.desiredOffsetToObject, this.cameraLerp * Time.unscaledDeltaTime);
		
	}
}
