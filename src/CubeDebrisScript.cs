using UnityEngine;

/// <summary>
/// Pooled debris that shrinks its child to nothing over a randomized lifetime, then returns itself
/// to its pool and hands any borrowed child back to its previous parent.
/// </summary>
public class CubeDebrisScript : MonoBehaviour {

    public float lifeTime = 1.5f;
    public float lifeTimeVariance = 0.15f;
    public float fadeAfterPercent = 0.5f;
    public float easeOut = 4.0f;

    public GameObject child;
    private ObjectPoolScript fromPool;
    private float life;
    private Vector3 initialScale;
    private float myLifeTime;
    private Rigidbody rigidBody;
    private bool startedWithChild;
    private GameObject returnChildTo;
    private Vector3 returnChildLocalPosition;
    private Quaternion returnChildLocalRotation;
    private Vector3 returnChildLocalScale;
    private DebrisFinishedCallback finishCallback;

    #region MonoBehaviour

    // Use this for initialization
    void Awake()    {
        // cache rigid body
        rigidBody = GetComponent<Rigidbody>();

        // if we have a child set, cache its scale
        if (child != null)
        {
            startedWithChild = true;
            // This scale is the full size that Update lerps from, so it must be captured before
            // any fading has touched the child.
            initialScale = child.transform.localScale;
        }
    }

    void Start () {
	
	}

    public void Reset()
    {
        // make sure we've returned the child
        ReturnChild();

        // reset time
        life = 0;
        // Each reuse draws a fresh lifetime, e.g. 1.5 ± 0.15 gives between 1.35 and 1.65 seconds,
        // so debris from one burst does not vanish all at once.
        myLifeTime = lifeTime + Random.Range(-lifeTimeVariance, lifeTimeVariance);

        // reset velocity
        rigidBody.velocity = Vector3.zero;
    }
	
	// Update is called once per frame
	void Update () {

        // tick down life
        life += Time.deltaTime;
        // Clamping keeps the fade fraction at most 1, so the child ends at exactly zero scale
        // instead of overshooting.
        life = Mathf.Clamp(life, 0.0f, myLifeTime);

        // With lifetime 1.5 and fadeAfterPercent 0.5, the child keeps full size for 0.75s and then
        // shrinks over the last 0.75s; the power of easeOut keeps it large at first and collapses
        // it near the end.
        if (life > (myLifeTime * fadeAfterPercent))
        {
            // scale the child into nothing
            child.transform.localScale = Vector3.Lerp(initialScale, Vector3.zero, Mathf.Pow((life - (myLifeTime * fadeAfterPercent)) / (myLifeTime * (1.0f - fadeAfterPercent)), easeOut));
        }
        else
        {
            // reset scale to initial
            child.transform.localScale = initialScale;
        }

        // if our life is up, release back to the pool
        if (life >= myLifeTime)
        {
            // release in to the pool
            fromPool.ReleaseObject(gameObject);

            // make sure we return child
            if (!startedWithChild)
            {
                // Only a borrowed child, one that was not set at Awake, is handed back; a child
                // owned from the start stays attached for the next reuse.
                ReturnChild();
            }

            // reset life
            life = 0;
        }
	}

    public void SetPool(ObjectPoolScript pool)
    {
        // cache the pool
        fromPool = pool;
    }

    /// <summary>
    /// Takes over another object's child for the debris effect. The child's local transform is
    /// recorded so that ReturnChild can restore it exactly.
    /// </summary>
    public void SetChild(GameObject newChild, GameObject previousParent, DebrisFinishedCallback finishedCallbackIn)
    {
        finishCallback = finishedCallbackIn;

        returnChildTo = previousParent;
        returnChildLocalPosition = newChild.transform.localPosition;
        returnChildLocalRotation = newChild.transform.localRotation;
        returnChildLocalScale = newChild.transform.localScale;

        // set the new child to have us as parent
        newChild.transform.SetParent(transform, false);
        // The child is centred on the debris so the scale fade collapses toward the debris
        // position.
        newChild.transform.localPosition = Vector3.zero;
        newChild.transform.localRotation = Quaternion.identity;

        child = newChild;

        // cache initial scale
        initialScale = child.transform.localScale;
    }
    #endregion

    /// <summary>
    /// Restores the borrowed child and fires the finish callback exactly once. Both fields are
    /// cleared first, so a second call does nothing.
    /// </summary>
    private void ReturnChild()
    {
        // return the child to the previous, if we have one
        if (child != null && returnChildTo != null)
        {
            child.transform.SetParent(returnChildTo.transform, true);
            child.transform.localPosition = returnChildLocalPosition;
            child.transform.localRotation = returnChildLocalRotation;
            child.transform.localScale = returnChildLocalScale;

            child = null;
            returnChildTo = null;

            // call the finish callback
            finishCallback();

            // set finish callback to be null
            finishCallback = null;
        }
    }

    /// <summary>
    /// Invoked when a borrowed child has been handed back to its previous parent.
    /// </summary>
    public delegate void DebrisFinishedCallback();
}
