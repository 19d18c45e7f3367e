using UnityEngine;

/// <summary>
/// Singleton alert dialog that fades in and out with unscaled time, so it still animates while the
/// game is paused.
/// </summary>
public class AlertPanelScript : MonoBehaviour
{
	public UILabel title;
	public UILabel description;

	public GameObject tickButton;
	public GameObject crossButton;

	public float fadeSpeed = 1;

	private float alpha;
	private UIPanel myPanel;

	public enum EState
	{
		Off,
		On,
		FadeOn,
		FadeOff
	}
	public EState state { get; private set; }

	private ButtonCallback crossCallback;
	private ButtonCallback tickCallback;

	public delegate void ButtonCallback();

	public static AlertPanelScript instance { get; private set; }
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;

			//Cache our panel
			myPanel = this.gameObject.GetComponent<UIPanel>();
		}
	}

	// Use this for initialization
	void Start()
	{
		SetState( EState.Off );
	}
	
	// Update is called once per frame
	void Update()
	{
		// Alpha is pushed to the panel every frame so the fade shows.
		UpdateState();

		//Update panel
		myPanel.alpha = alpha;
	}

	void SetState( EState newState )
	{
		//Create new state
		switch( newState )
		{
		case EState.Off:
			// Deactivating stops Update, so the Off state takes no frames.
			gameObject.SetActive( false );
			myPanel.alpha = alpha = 0;
			break;

		case EState.On:
			gameObject.SetActive( true );
			myPanel.alpha = alpha = 1;
			break;

		case EState.FadeOn:
			gameObject.SetActive( true );
			break;

		case EState.FadeOff:
			gameObject.SetActive( true );
			break;
		}

		//Set new state
		state = newState;
	}

	void UpdateState()
	{
		switch( state )
		{
		case EState.Off:
			break;
			
		case EState.On:
			break;
			
		case EState.FadeOn:
			// At fadeSpeed 1 a full fade lasts one second; alpha may slightly overshoot 1 until On
			// sets it to exactly 1.
			alpha += Time.unscaledDeltaTime * fadeSpeed;
			if( alpha >= 1 )
			{
				SetState( EState.On );
			}
			break;

		case EState.FadeOff:
			alpha -= Time.unscaledDeltaTime * fadeSpeed;
			if( alpha <= 0 )
			{
				SetState( EState.Off );
			}
			break;
		}
	}

	public void Alert( string titleText, string descriptionText, ButtonCallback tickCallbackIn, ButtonCallback crossCallbackIn )
	{
		//Set text
		title.text = titleText;
		description.text = descriptionText;
		title.gameObject.SetActive( true );
		description.gameObject.SetActive( true );

		//Activate buttons if we have callbacks for them
		tickButton.SetActive( ( tickCallbackIn != null ) );
		crossButton.SetActive( ( crossCallbackIn != null ) );
		
		///Save callbacks
		tickCallback = tickCallbackIn;
		crossCallback = crossCallbackIn;

		//Fade in
		SetState( EState.FadeOn );
	}

	public void OnTick()
	{
		// Buttons only respond once the fade-in is complete, so a tap during a fade is ignored and
		// the callback fires only once.
		if( state == EState.On )
		{
			//Fade out first, so a callback that opens another alert keeps it
			SetState( EState.FadeOff );

			//Fire callback if we have one
			if( tickCallback != null )
			{
				tickCallback();
			}
		}
	}

	public void OnCross()
	{
		if( state == EState.On )
		{
			//Fade out first, so a callback that opens another alert keeps it
			SetState( EState.FadeOff );

			//Fire callback if we have one
			if( crossCallback != null )
			{
				crossCallback();
			}
		}
	}
}
