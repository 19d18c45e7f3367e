using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pooled character that spirals its model about its own centre and, on death, hands its leaf cubes
/// to pooled debris, going back to the pool once every debris piece has reported finished.
/// </summary>
public class CharacterScript : MonoBehaviour
{
	public GameObject model;
	public float lifeSpan;
	public float spiralWidth;
	public float spiralSpeed;
	public float spinSpeed;

	[Header("Audio")]
	public AudioClip[] deathAudio;
	public AudioClip[] popAudio;
	public AudioClip[] ambientAudio;

	public enum EState
	{
		Invalid,
		Normal,
		Dying,
		Dead
	}
	private EState state;

	private Material material;
	private Material sharedMaterial;

	private int debrisNumber;

	private MeshRenderer[] cubes;
	private List<MeshRenderer> cubeList;

	private float life;

	private float initialSphereRadius;
	private SphereCollider sphereCollider;

	public ObjectPoolScript myPool { get; set; }

	public Rigidbody rigidBody { get; set; }

	[Header("Debris Settings")]
	public Vector3 debrisScale = new Vector3( 0.33f, 0.33f, 0.33f );
	public Vector3 debrisVelocity = new Vector3( 0, 15, 0 );
	public Vector3 debrisVariance = new Vector3( 4, 5, 4 );
	public int maxDebris = 20;
	public bool faceDirection = true;
	public float spiralXFac = 1;
	public float spiralYFac = 1;

	void Awake()
	{
		rigidBody = this.gameObject.GetComponent<Rigidbody>();

		//Find all children cubes, keeping only those without children of their own
		cubes = GetComponentsInChildren<MeshRenderer>( true );
		cubeList = new List<MeshRenderer>( cubes );
		// Walks backwards so removing an entry does not skip the next one; only leaf cubes are
		// kept, so a renderer whose transform has children never becomes debris.
		for( int i = ( cubeList.Count - 1 ); i >= 0; i-- )
		{
			MeshRenderer cube = cubeList[i];
			if( cube.transform.childCount > 0 )
			{
				cubeList.Remove( cube );
			}
		}

		sphereCollider = this.GetComponentInChildren<SphereCollider>();

		//Record initial sphere size
		initialSphereRadius = sphereCollider.radius;
	}

	// Use this for initialization
	void Start()
	{
		Reset();
	}
	
	// Update is called once per frame
	void Update()
	{
		//Update state
		UpdateState();
	}

	void UpdateCollisionSphereRadius()
	{
		//Get new radius (gets more useful world radius as the character hits the edge of the screen
		Vector3 viewportPoint = new Vector3( 0.6f, 0.5f, 0f );
		Vector3 worldPoint = Camera.main.ViewportToWorldPoint( new Vector3( viewportPoint.x, viewportPoint.y, transform.position.z - Camera.main.transform.position.z ) );
		// Never shrinks below the radius set in the prefab; worldPoint.x is the world x of 60%
		// across the viewport at the character's depth.
		sphereCollider.radius = Mathf.Max( initialSphereRadius, worldPoint.x );
	}

	/// <summary>
	/// Exit runs before the switch so leaving Dying re-shows the model even when the new state is
	/// Dying again.
	/// </summary>
	void SetState( EState newState )
	{
		//Remove current state
		ExitState( newState );

		//Create new state
		switch( newState )
		{
		case EState.Dying:
		{
			CreateExplosion();
			model.SetActive( false );

			// Throws if deathAudio or popAudio is empty, since Random.Range(0, 0) returns 0 and
			// index 0 is out of range.
			SFXControllerScript.instance.PlaySound( deathAudio[Random.Range(0, deathAudio.Length)], 0.5f );
			SFXControllerScript.instance.PlaySound( popAudio[Random.Range(0, popAudio.Length)], 0.5f );
		}
		break;

		case EState.Dead:
		{
			//Kill me!
			if( myPool != null )
			{
				myPool.ReleaseObject( this.gameObject );
			}
			else
			{
				gameObject.SetActive( false );
			}
		}
		break;
		}

		//Set new state
		state = newState;
	}

	void UpdateState()
	{
		switch (state)
		{
		case EState.Normal:
			//Update radius to smallest screen edge
			UpdateCollisionSphereRadius();

			//Update lifespan
			if( lifeSpan != 0)
			{
				life += Time.deltaTime;
				if( life >= lifeSpan )
				{
					// Reports the timeout before Dying plays, so the scene counts it as a special
					// death.
					GameSceneScript.instance.CharacterDies( true );
					SetState( EState.Dying );
				}
			}

			//Update spiral position
			UpdateSpiralPosition();

			//Rotate model about its Z axis
			if( spinSpeed > 0)
			{
				model.transform.localRotation = Quaternion.AngleAxis( spinSpeed * Time.deltaTime, Vector3.back ) * model.transform.localRotation;
			}

			//Face towards velocity
			if( faceDirection == true )
			{
				// LookRotation with a zero velocity gives the identity rotation and logs a
				// warning.
				rigidBody.MoveRotation( Quaternion.LookRotation(  rigidBody.velocity, Vector3.up ) );
			}

			break;

		case EState.Dying:

			//If finished debris then do dead state
			if( debrisNumber <= 0 )
			{
				SetState( EState.Dead );
			}
			break;
		}
	}

	public void UpdateSpiralPosition()
	{
		if( spiralWidth > 0 && lifeSpan > 0 )
		{
			//Calculate the distance from centre to move to as a fraction of spiral width
			float frac = 1f - Mathf.Pow( Mathf.Clamp( life / lifeSpan, 0f, 1f ), 2f );

			//Rotate a point at our distance about the local 'forward' axis to get the position of our target in local space
			Vector3 newPosition = Vector3.right * (spiralWidth * frac);
			// Angle is wrapped to 0..360 to keep it small over long lives; the x and y factors
			// then squash the circle into an ellipse.
			model.transform.localPosition = Vector3.Scale( newPosition.RotateAround( Vector3.forward, Mathf.Repeat( life * spiralSpeed, 360 ) ), new Vector3( spiralXFac, spiralYFac, 1 ) );
		}
	}

	public EState GetState()
	{
		return state;
	}

	void ExitState( EState newState )
	{
		switch( state )
		{
		case EState.Dying:
			model.SetActive( true );
			break;

		case EState.Dead:
			break;
		}
	}

	public void SetVelocity( Vector3 newVelocity )
	{
		//Set rotation towards the direction of velocity
		transform.rotation = Quaternion.LookRotation( newVelocity, Vector3.up );

		//Record velocity
		this.rigidBody.velocity = newVelocity;
	}

	public void Reset()
	{
		// Reactivates the object first because pooled characters are deactivated on release.
		gameObject.SetActive( true );

		//Reset life
		life = 0;

		//Reset spiral positions
		model.transform.localRotation = Quaternion.identity;
		model.transform.localPosition = Vector3.zero;

		//Go to normal state
		SetState( EState.Normal );
	}

	public void Die( bool isSpecial = false )
	{
		// Special deaths are not reported to the scene, so they are not counted there.
		if( isSpecial == false )
		{
			GameSceneScript.instance.CharacterDies( false );
		}

		SetState( EState.Dying );
	}

	public void Death()
	{
		SetState( EState.Dead );
	}

	void CreateExplosion()
	{
		//Shuffle our list of cubes
		cubeList.Shuffle();

		//Local rotation for our debris
		Quaternion localRotation = Quaternion.LookRotation(  Vector3.forward, Vector3.up );

		// Spawns at most maxDebris pieces; shuffling first means a different random subset of
		// cubes each time.
		for( int i = 0; i < Mathf.Min( maxDebris, cubeList.Count ); i++ )
		{
			MeshRenderer cube = cubeList[i];

			GameObject debris = GameSceneScript.instance.cubeDebrisPool.GetFreeObject( false );
			// When the pool is empty that cube is skipped and not counted, so the Dying state does
			// not wait for it.
			if( debris != null )
			{
				CubeDebrisScript debrisScript = debris.GetComponent<CubeDebrisScript>();
				debrisScript.Reset();
				debrisScript.transform.position = cube.transform.position;
				debrisScript.transform.rotation = cube.transform.rotation;
				debrisScript.transform.localScale = cube.transform.lossyScale;
				debrisScript.SetChild( cube.gameObject, cube.transform.parent.gameObject, DebrisFinished );

				debrisNumber++;
				
				Vector3 cubeVelocity = localRotation * (debrisVelocity + new Vector3( Random.Range( -debrisVariance.x, debrisVariance.x ), Random.Range( -debrisVariance.y, debrisVariance.y ), Random.Range( -debrisVariance.z, debrisVariance.z ) ));
				// Impulse is applied just behind the centre, against the direction of travel,
				// which makes the cube tumble as well as fly.
				Vector3 cubeForceOrigin = debrisScript.transform.position - cubeVelocity.normalized / 5.0f;
				debrisScript.GetComponent<Rigidbody>().AddForceAtPosition(cubeVelocity, cubeForceOrigin, ForceMode.Impulse);
				debrisScript.SetPool( GameSceneScript.instance.cubeDebrisPool );
			}
		}
	}

	public void DebrisFinished()
	{
		debrisNumber--;
	}

	public bool IsDyingOrDead()
	{
		return state == EState.Dying || state == EState.Dead;
	}
}
