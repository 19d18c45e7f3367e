using UnityEngine;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton that runs the round: intro, start, normal play and the end. It also paces
/// character spawning and bonus flyers and keeps the score.
/// </summary>
public class GameSceneScript : MonoBehaviour {
	
	public enum EState
	{
		Invalid = 0,
		Setup,			// Setup state, ensures that required resources are alive
		IntroOnStart,	// State where intro states straight back to start
		Intro,			// State where intro animation is plyaing, and can be skipped
		Start,			// Brief transition period between intro and normal, this sets up the playing conditions
		Normal,			// Normal operation
		End				// Reached an end state
	}
	
	public enum ECharacter
	{
		Slimer = 0,
		Skull,
		Spiderling,
		Chomper,
		Squid,
		CubeHugger,
		Droid,
		Cyclops,
		
		Noof
	}
	
	public static GameSceneScript instance{ get; private set; }

    public CameraScript gameCamera;
    public CharacterEmitterScript characterEmitter;
    public ObjectPoolScript[] characterPool;
    public ObjectPoolScript cubeDebrisPool;
    public ObjectPoolScript tokenSpecialPool;
    public ObjectPoolScript tokenDebrisPool;
    public ObjectPoolScript[] bossPools;
    public Sprite tutorialSprite;

    public RotateScript planet;
    [Header("Emitter")]
    public float timeBetweenEmitEasy = 1.0f;
    public float timeBetweenEmitHard = 0.25f;
    public float timeBetweenEasyAndHard = 60.0f;
    public float planetRotEasy = -10.0f;
    public float planetRotHard = -30.0f;

    [Header("Tokens")]
    public float specialEveryXSeconds = 5.0f;
    public float tokenYPosVariance = 2.0f;

    public List<ObjectPoolScript> charactersUnlocked { get; private set; }
    public List<CharacterScript> characters { get; private set; }

    private EState state = EState.Invalid;
	private int score = 0;
    private float time = 0.0f;  // game time
    private float audioTimer = 0.0f;
    private bool firstPlay = true;
    private float timeTillNextEmit;
    private bool characterDied;
    private float timeTillNextSpecial;

    #region MonoBehaviour

    // Use this for initialization
    void Awake () {

        // Only the first instance survives; any later copy of this scene object destroys itself.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // create list of objects
        characters = new List<CharacterScript>();
        charactersUnlocked = new List<ObjectPoolScript>();
	}
	
	// Use this for initialization
	void Start () {
		
		SetState (EState.Setup);
	}
	    
    /// <summary>
    /// Returns Vector3.zero when the ray does not hit the plane, so a zero result cannot be told
    /// apart from a real hit at the origin.
    /// </summary>
    private Vector3 GetPointOnPlaneFromRay(Plane plane, Ray ray)
    {
        float rayDistance;
        Vector3 hit = Vector3.zero;

        if (plane.Raycast(ray, out rayDistance))
        {
            hit = ray.GetPoint(rayDistance);
        }

        return hit;
    }

    void Update()
    {
        UpdateState();
    }
	#endregion
	
	public void SetState( EState newState )
	{
		// ExitState runs while state still holds the old value, so its cases run on the state
		// being left.
		ExitState( newState );
		
		switch (newState)
		{		
			case EState.Setup:
			
			// Ensure we are loaded onto config scene
			if (ConfigCommonScript.instance == null)
			{
				// Load the config common scene straight away
				SceneManager.LoadSceneAsync ("ConfigScene");
			}

            // Reset builds the list of unlocked characters. If the config scene has not loaded
            // yet, only the first pool is unlocked.
            Reset();
			break;
			
			case EState.IntroOnStart:
			case EState.Intro:
			{
                Reset();
                break;
			}
			
			case EState.Start:
			{
                // reset score
                score = 0;

                // check if we need to create tutorial
                if (firstPlay && tutorialSprite != null)
                {
                    firstPlay = false;
                    GameControllerScript.instance.DisplayTutorial(tutorialSprite);

                }
                break;
			}
			
			case EState.Normal:
			{
				break;
			}
			
			case EState.End:
			{
				// kill any specials that might be alive
                TokenSpecialScript[] specials = FindObjectsOfType<TokenSpecialScript>();
                // Bonus flyers left alive after the game ends would keep moving, so they are sent
                // away here.
                foreach (TokenSpecialScript t in specials)
                {
                    t.Kill();
                }

                // simulate player losing my killing any cube hugger
                CharacterScript[] characters = FindObjectsOfType<CharacterScript>();
                // Characters still in Normal state are killed so the board clears as the game
                // ends.
                foreach (CharacterScript c in characters)
                {
                    if (c.GetState() == CharacterScript.EState.Normal)
                        c.Die();
                }

                // slowdown time to make us experience the transition better
                GameControllerScript.instance.SetTimeScale(0.1f);

				break;
			}
		}
		
		state = newState;
	}
	
	void UpdateState()
	{
		switch( state )
		{
		    case EState.Setup:
		    break;

		    case EState.IntroOnStart:
		    {
		    	UpdateAmbientAudio();
                break;
		    }
		    case EState.Intro:
		    {
		    	UpdateAmbientAudio();
                break;
		    } 
		    
		    case EState.Start:
		    {
		    	if (GameControllerScript.instance.IsTutorialDisplayed() == false)
		    		SetState(EState.Normal);
                break;
		    }
			    
		    case EState.Normal:
		    {
                // update game time
                time += Time.deltaTime;

                // update audio
		    	UpdateAmbientAudio();
        
		    	if (GameControllerScript.instance.IsPaused() == false)
		        	HandleInput();

                // emit characters
                timeTillNextEmit -= Time.deltaTime;
                // The timer starts at 0 after Reset, so the first character fires on the first
                // Normal frame. The gap then shrinks from 1.0 to 0.25 seconds as difficulty rises.
                if (timeTillNextEmit <= 0.0f)
                {
                    // reset timer to next emit
                    timeTillNextEmit = Mathf.Lerp(timeBetweenEmitEasy, timeBetweenEmitHard, Difficulty());

                    // fire from emitter
                    characterEmitter.FireCharacter();
                }

                // can we spawn a new special?
                timeTillNextSpecial -= Time.deltaTime;
                if (timeTillNextSpecial <= 0.0f)
                {
                    // try and get a free object
                    GameObject freeSpecial = tokenSpecialPool.GetFreeObject();
                    // When the pool is empty the timer stays at or below zero, so another attempt
                    // is made every frame until an object frees up.
                    if (freeSpecial != null)
                    {
                        // reset timer
                        timeTillNextSpecial = specialEveryXSeconds;

                        // configure
                        TokenSpecialScript tokenSpecial = freeSpecial.GetComponent<TokenSpecialScript>();
                        tokenSpecial.Reset();

                        tokenSpecial.myPool = tokenSpecialPool;

                        // set the left and right positions
                        tokenSpecial.leftPos.x = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0.0f, tokenSpecial.transform.position.z - Camera.main.transform.position.z)).x;
                        tokenSpecial.leftPos.y = Random.Range(-tokenYPosVariance, tokenYPosVariance);
                        tokenSpecial.rightPos.x = -tokenSpecial.leftPos.x;
                        tokenSpecial.rightPos.y = Random.Range(-tokenYPosVariance, tokenYPosVariance);
                    }
                }

                // The end state is entered here, in Update, rather than inside CharacterDies, so
                // the rest of this frame's update still finishes.
                if (characterDied == true)
                {
                    SetState(EState.End);
                }

                break;
                
		    }

		    case EState.End:
		    {
				break;
		    }
						
		    default: 
		    {
		    	break;
		    }
		}

        // update planet speed
        planet.rotateSpeed.x = Mathf.Lerp(planetRotEasy, planetRotHard, Difficulty());
	}
	
	
	void ExitState( EState nextState )
	{
		switch( state ) 
		{
            case EState.IntroOnStart:
			{
				break;
			}
            
			case EState.Normal:
			{
				break;
			}
		
			case EState.End:
			{
                // Leaving End restores the normal time scale after the 0.1 slowdown.
                GameControllerScript.instance.SetTimeScale(1.0f);                

				break;
			}
				            
			default:
			{
				break;
			}
		}
	}
	
#region Audio

	void UpdateAmbientAudio()
	{
	}
	
#endregion
	
	void HandleInput()
	{
	    if (Input.GetMouseButtonDown(0)) 
		{
            CharacterScript c = GetCharacterFromMouse();
            if (c != null && c.GetState() == CharacterScript.EState.Normal)
            {
                c.Die();
            }
        }
	}
    
    CharacterScript GetCharacterFromMouse()
    {
        // Construct a ray from the current touch coordinates
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

	    // Only colliders within 100 units of the camera can be tapped.
	    if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.collider.gameObject.GetComponentInParent<CharacterScript>() != null)
            {
                CharacterScript c = hit.collider.gameObject.GetComponentInParent<CharacterScript>();

                // return the character that was hit
                return c;
            }
		}

        // nothing was hit
        return null;
    }

	// Accessors
	public EState GetState()
	{
		return state;
	}
    
    #region GAME

    void Reset()
    {
        time = 0.0f;
        timeTillNextEmit = 0.0f;
        characterDied = false;
        timeTillNextSpecial = specialEveryXSeconds;

        CheckForCharactersUnlocked();
    }

    private void CheckForCharactersUnlocked()
    {
        // clear the list
        charactersUnlocked.Clear();
        
        if (ConfigCommonScript.instance == null)
        {
            // Without config data, only the first character pool is offered.
            charactersUnlocked.Add(characterPool[0]);
            return;
        }

        // as default, unlock the slimer pool thing, and all items that are also unlocked
        for (int i = 0; i < (int)ECharacter.Noof; ++i)
        {
            // we need to make sure are actually working with valid characters
            if (i < characterPool.Length)
            {
                // free characters are always unlocked
                if (ConfigCommonScript.instance.prices[i] == 0)
                {
                    charactersUnlocked.Add(characterPool[i]);
                }
                else
                {
                    if (SaveDataScript.instance.GetShopPurchaseItem(ConfigCommonScript.instance.ids[i]) == true)
                    {
                        charactersUnlocked.Add(characterPool[i]);
                    }
                }
            }
        }
    }

    public void CharacterDies(bool hitCamera = false )
    {
        // If we reached the player, then end the game
        // Otherwise add to score
        if (hitCamera == true)
        {
            characterDied = true;
        }
        else
        {
            // Kills after the fatal hit or outside Normal play do not score.
            if (characterDied == false && state == EState.Normal)
                ++score;
        }
    }

    public int Score()
    {
        return score;
    }

    public float GetGameTime()
    {
        return time;
    }

    public void ShopItemActive(string itemID)
    {
        // update characters we can unlock
        CheckForCharactersUnlocked();
    }

    public bool IsGameOver()
    {
        return state == EState.End;
    }

    public float Difficulty()
    {
        // Difficulty climbs linearly from 0 to 1 over timeBetweenEasyAndHard seconds, e.g. 30s of
        // a 60s ramp gives 0.5.
        return Mathf.Clamp(time / timeBetweenEasyAndHard, 0.0f, 1.0f);
    }

    public void GenerateToken(Vector3 position)
    {
        GameObject freeDebris = instance.tokenDebrisPool.GetFreeObject();
        if (freeDebris != null)
        {
            // configure
            CubeDebrisScript debris = freeDebris.GetComponent<CubeDebrisScript>();
            debris.Reset();

            // set the position
            debris.transform.position = position;
            // ForceMode.VelocityChange ignores mass, so this launches the debris upward at 5 units
            // per second.
            Vector3 upForce = Vector3.up * 5.0f;
            Vector3 offset = Vector3.zero;
            debris.GetComponent<Rigidbody>().AddForceAtPosition(upForce, offset, ForceMode.VelocityChange);

            // make sure we set the pool, because otherwise we won't know what to return to
            debris.SetPool(instance.tokenDebrisPool);
        }

        // award the give the tokens!
        GameControllerScript.instance.AwardTokens(1, "BONUS");
    }

#endregion
}
