using UnityEngine;

/// <summary>
/// Bonus flyer that swings between leftPos and rightPos carrying a boss character. Each kill
/// advances its stage; the third kill drops a token and sends it away.
/// </summary>
public class TokenSpecialScript : MonoBehaviour
{
    private enum EState
    {
        Normal = 0,
        Leaving,
        Destroyed
    }

    public ObjectPoolScript myPool { get; set; }

    public Vector3 leftPos;
    public Vector3 rightPos;

    public float moveSpeed = 1.0f;
    public float lifeSpan = 5.0f;
    public float waveHeight = 2.0f;
    public float frequency = 1.0f;

    public AudioClip[] arriveSound;

    private int stage;
    private float pingPongT = 0.0f;
    private float life;
    private EState state = EState.Normal;
    private CharacterScript character;

	// Use this for initialization
	void Start () {

        Reset();
	}
	
	// Update is called once per frame
	void Update () {
        UpdateState();
	}

    void SetState(EState newState)
    {
        switch (newState)
        {
            case EState.Normal:
                {
                    break;
                }
            case EState.Leaving:
                {
                    // kill the character
                    if (character.GetState() == CharacterScript.EState.Normal)
                    {
                        character.Die(true);
                    }
                    break;
                }
            case EState.Destroyed:
                {
                    myPool.ReleaseObject(gameObject);
                    break;
                }
        }

        state = newState;
    }

    void UpdateState()
    {
        switch (state)
        {
            case EState.Normal:
                {
                    life += Time.deltaTime;

                    if (life < lifeSpan)
                    {
                        // pingPongT runs over 0..2, which is one round trip; Repeat wraps it while
                        // the flyer's life lasts.
                        pingPongT = Mathf.Repeat( pingPongT + (Time.deltaTime * moveSpeed), 2.0f);
                    }
                    else
                    {
                        // allow pingPongT to finish its destination point
                        pingPongT = Mathf.Min(2.0f, pingPongT + (Time.deltaTime * moveSpeed));
                    }

                    // update objects transform
                    float pingPong = Mathf.PingPong(pingPongT, 1.0f);

                    // do waving
                    float wave = Mathf.Sin(Mathf.Repeat(pingPongT * Mathf.PI * 2.0f * frequency, Mathf.PI * 2.0f)) * waveHeight;

                    transform.position = Vector3.Lerp(leftPos, rightPos, pingPong) + new Vector3(0.0f, wave, 0.0f);

                    // set the child to a different boss state, once he's left
                    if (character.GetState() != CharacterScript.EState.Normal)
                    {
                        stage++;
                        // Stages 0, 1 and 2 each use their own boss pool, so bossPools needs at
                        // least three entries.
                        if (stage < 3)
                        {
                            SetStage(stage);
                        }
                        else
                        {
                            // create debris
                            GameSceneScript.instance.GenerateToken(transform.position);

                            // go to leaving state
                            SetState(EState.Leaving);
                        }
                    }
                    
                    // make sure we check a go back to the pingPongT without wrapping
                    if (life >= lifeSpan && pingPongT == 2.0f)
                    {
                        SetState(EState.Leaving);
                    }
                    
                    break;
                }
            case EState.Leaving:
                {
                    // once our character flies away, start to destroy
                    if (character.GetState() == CharacterScript.EState.Dead)
                    {

                        SetState(EState.Destroyed);
                    }
                    break;
                }
        }
    }

    public void Kill()
    {
        // set the character die
        life = lifeSpan;
        SetState(EState.Leaving);
    }

    #region CHARACTER
    void SetStage(int newStage)
    {
        // first, reset (killing) the object if its still alive
        if (character != null && character.GetState() == CharacterScript.EState.Normal)
        {
            // Death is used here rather than Die, which replaces the current character without it
            // counting as a kill.
            character.Death();
            character = null;
        }

        // try and get a free character from the character pool
        GameObject freeCharacter = GameSceneScript.instance.bossPools[newStage].GetFreeObject();
        // GetFreeObject's result is not checked, so an empty boss pool fails here.
        character = freeCharacter.GetComponent<CharacterScript>();   
        character.Reset();

        // set our child as this
        character.transform.SetParent(transform, false);
        character.transform.localPosition = Vector3.zero;

        // change the pool
        character.myPool = GameSceneScript.instance.bossPools[newStage];

        
        stage = newStage;
    }
    #endregion

    public void Reset()
    {
        // reset timer
        life = 0;
        
        // randomly set starting position
        int sidePos = Random.Range(0, 2);
        // Starting on the right uses pingPongT 1, the point in the cycle where it lies at
        // rightPos.
        if (sidePos == 0)
        {
            pingPongT = 0.0f;
            transform.position = leftPos;
        }
        else
        {
            pingPongT = 1.0f;
            transform.position = rightPos;
        }

        // reset state stage
        SetStage(0);

        // set state
        SetState(EState.Normal);
        
        // The arrival sound plays about one time in four; arriveSound must not be empty.
        if (Random.Range(0, 4) == 0)
        {
            SFXControllerScript.instance.PlaySound(arriveSound[Random.Range(0, arriveSound.Length)], 0.5f);
        }
    }
}
