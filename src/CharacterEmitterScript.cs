/*
 * Fires pooled characters from a random point in the middle of the main camera's view, at this
 * emitter's depth, toward a random point just past the near clip plane. Target and launch areas
 * are computed once at Start. The flight time, its random spread and the spiral and spin chances
 * are each blended between easy and hard settings by the scene's difficulty value.
 */
using UnityEngine;

public class CharacterEmitterScript : MonoBehaviour {
	
	//characters
	public float chanceOfSpiralEasy;
	
	Vector3 targetBoundsBottomLeft;
	Vector3 targetBoundsTopRight;
	
	Vector3 launchBoundsBottomLeft;
	Vector3 launchBoundsTopRight;
	
	public float objectRadius = 2;
	public float nearClipOffset = 1;
	
	public float timeToHitCameraEasy = 2;
	public float timeToHitCameraHard = 0.5f;
	public float timeVarianceEasy = 0.5f;
	public float timeVarianceHard = 0.4f;
	
	public float chanceOfSpiralHard = 0.25f;
	
	// Use this for initialization
	void Start () {
		CalculateTargetBounds();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void CalculateTargetBounds()
	{
		Camera cam = Camera.main;
		// The viewport offset of this corner point from the viewport centre becomes the margin
		// kept in from each screen edge for targets.
		Vector3 rightCorner = cam.WorldToViewportPoint(new Vector3(objectRadius, objectRadius, cam.nearClipPlane + nearClipOffset));
		Vector3 offset = rightCorner - new Vector3(0.5f, 0.5f, 0);
		
		targetBoundsBottomLeft = cam.ViewportToWorldPoint(new Vector3(offset.x, offset.y, cam.nearClipPlane + nearClipOffset));
		targetBoundsTopRight = cam.ViewportToWorldPoint(new Vector3(1 - offset.x, 1 - offset.y, cam.nearClipPlane + nearClipOffset));
		
		// The launch area is the middle half of the view, viewport 0.25 to 0.75, at this emitter's
		// Z distance from the camera.
		launchBoundsBottomLeft = cam.ViewportToWorldPoint(new Vector3(0.25f, 0.25f, (transform.position.z - Camera.main.transform.position.z)));
		launchBoundsTopRight = cam.ViewportToWorldPoint(new Vector3(0.75f, 0.75f, (transform.position.z - Camera.main.transform.position.z)));
	}
	
	Vector3 GetPointOnPlaneFromRay(Plane plane, Ray ray) {
		
		float enter;
		Vector3 point = new Vector3();
		
		if (plane.Raycast(ray, out enter)) {
			point = ray.GetPoint(enter);
		}
		
		return point;
	}
	
	public void FireCharacter() {
		
		//pick random char to launch
		ObjectPoolScript objToLaunch = GameSceneScript.instance.charactersUnlocked[Random.Range(0,GameSceneScript.instance.charactersUnlocked.Count)];
		
		// If the chosen pool has no free object, nothing is fired on this call.
		GameObject go = objToLaunch.GetFreeObject(false);
		
		if(go == null)
		{
			return;
		}
		
		CharacterScript charScript = go.GetComponent<CharacterScript>();
		charScript.Reset();
		
		Vector3 targetPos = new Vector3(Random.Range(targetBoundsBottomLeft.x, targetBoundsTopRight.x), Random.Range(targetBoundsBottomLeft.y, targetBoundsTopRight.y), Random.Range(targetBoundsBottomLeft.z, targetBoundsTopRight.z));
		Vector3 launchPos = new Vector3(Random.Range(launchBoundsBottomLeft.x, launchBoundsTopRight.x), Random.Range(launchBoundsBottomLeft.y, launchBoundsTopRight.y), Random.Range(launchBoundsBottomLeft.z, launchBoundsTopRight.z));
		
		charScript.transform.position = launchPos;
		
		float timeVariance = Mathf.Lerp(timeVarianceEasy, timeVarianceHard, GameSceneScript.instance.Difficulty());
		// With defaults and difficulty 0.5, the base time is 1.25 and the variance 0.45, giving
		// 0.8 to 1.7 s. The 0.05 floor keeps the time positive.
		float timeToHit = Mathf.Max(Mathf.Lerp(timeToHitCameraEasy, timeToHitCameraHard, GameSceneScript.instance.Difficulty()) + Random.Range(-timeVariance, timeVariance), 0.05f);
		
		//computing velocity.
		charScript.SetVelocity(MathsExtentionScript.GetVelocityForProjectileConstantTime(launchPos, targetPos, timeToHit, Physics.gravity));	
		// The velocity was solved for this fixed flight time under Physics.gravity, and lifeSpan
		// gets the same value.
		charScript.lifeSpan = timeToHit;
		
		charScript.myPool = objToLaunch;
		
		//spiral
		bool shouldSpiral = Random.Range(0.0f, 1.0f) < Mathf.Lerp(chanceOfSpiralEasy, chanceOfSpiralHard, GameSceneScript.instance.Difficulty());
		
		if(shouldSpiral)
		{
			charScript.spiralSpeed = 360f;
			charScript.spiralWidth = 0.5f;
		}
		else
		{
			charScript.spiralSpeed = 0f;
			charScript.spiralWidth = 0f;
		}
		
		bool shouldSpin = Random.Range(0.0f, 1.0f) < Mathf.Lerp(chanceOfSpiralEasy, chanceOfSpiralHard, GameSceneScript.instance.Difficulty());
			
		if(shouldSpin)
		{
			charScript.spinSpeed = 360f;
		}
		else
		{
			charScript.spinSpeed = 0f;
		}
		
		//vert or horiz or diag
		switch(Random.Range(0,3))
		{
			case 0: charScript.spiralXFac = 1.0f; charScript.spiralYFac = 1.0f; break;
			case 1: charScript.spiralXFac = 0.0f; charScript.spiralYFac = 1.0f; break;
			case 2: charScript.spiralXFac = 1.0f; charScript.spiralYFac = 0.0f; break;
		}
		
		// Runs after every spiral field is set, so the first position uses the new values.
		charScript.UpdateSpiralPosition();
	}
}
