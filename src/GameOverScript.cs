/*
 * Builds the lost-round screen once, in Start. It reports the round through handleEvent, plays a
 * sound, then makes an overlay, two text columns and two buttons from StateManager's shared
 * prefabs, placed by viewport fractions of the main camera. Update polls both buttons every frame
 * and passes the chosen state to StateManager. The five made objects are kept in fields so that
 * OnDestroy can remove them. Start finds StateManager, AchievementManager and SoundManager with
 * GetComponent on this same object, so a missing one gives null and the first call on it throws.
 */
using UnityEngine;

/// <summary>
/// The screen after a lost round. Start records the round with the AchievementManager, which
/// pays the Star Dots, saves the records and sends the score, then shows the round's figures.
/// Retry and main menu each end it by destroying this component, and OnDestroy then removes what
/// Start made.
/// </summary>
[System.Serializable]
public class GameOverScript : MonoBehaviour
{
	public StateManager statemanager;
	public AchievementManager achievemanager;
	public SoundManager soundmanager;
	
	//Darkening Background
	public GameObject BGOverlay;
	
	//Text Components
	public GameObject lefttext;
	public TextMesh leftmesh;
	public GameObject righttext;
	public TextMesh rightmesh;
	
	//Buttons
	public GameObject retrybutton;
	public ButtonBehavior retrybehavior;
	public GameObject menubutton;
	public ButtonBehavior menubehavior;
	
	public virtual void Start ()
	{
		statemanager = gameObject.GetComponent("StateManager") as StateManager;
		achievemanager = gameObject.GetComponent("AchievementManager") as AchievementManager;
		soundmanager = gameObject.GetComponent("SoundManager") as SoundManager;
		
		// The score and time passed here come from the same StateManager getters that fill
		// rightmesh below, so the reported round and the shown figures agree.
		achievemanager.handleEvent(AchievementManager.EVENT_GAME_OVER, statemanager.GetScore(), statemanager.GetTime());
		soundmanager.PlaySound("GameOverScreen", 0);
		
		Font newFont = Resources.Load("Fonts/FantasticParty") as Font;
		
		BGOverlay = Instantiate(StateManager.overlayGO, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		(BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/Shop/RMTOverlay/DarkScreenOverlay", typeof(Sprite)) as Sprite;
		statemanager.Scale(BGOverlay, Camera.main.orthographicSize, Camera.main.orthographicSize);
		(BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 4;
		
		// Viewport (0.1, 0.6) is 10% from the left and 60% up. The MiddleLeft anchor makes this
		// column grow rightwards, and the right column at 0.9 with MiddleRight grows leftwards, so
		// both keep a 10% margin. The z of 1 places the text one unit in front of the camera.
		lefttext = Instantiate(StateManager.textGO, Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.6f, 1)), Quaternion.identity) as GameObject;
		// A font size of 100 scaled down by 0.05 gives sharper glyphs than a small font size at
		// scale 1, because TextMesh rasterises glyphs at its fontSize.
		lefttext.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		leftmesh = lefttext.GetComponent(typeof(TextMesh)) as TextMesh;
		leftmesh.font = newFont;
		leftmesh.fontSize = 100;
		leftmesh.renderer.sortingLayerName = "UI";
		// The orders run overlay 4, buttons 5 and text 6, so within one sorting layer the text
		// draws over the buttons, and both draw over the darkened background.
		leftmesh.renderer.sortingOrder = 6;
		leftmesh.anchor = TextAnchor.MiddleLeft;
		leftmesh.alignment = TextAlignment.Left;
		leftmesh.color = Color.white;
		leftmesh.text = "Score\nDots Popped\nLongest Chain\nTime";
		
		righttext = Instantiate(StateManager.textGO, Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.6f, 1)), Quaternion.identity) as GameObject;
		righttext.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		rightmesh = righttext.GetComponent(typeof(TextMesh)) as TextMesh;
		rightmesh.font = newFont;
		rightmesh.fontSize = 100;
		rightmesh.renderer.sortingLayerName = "UI";
		rightmesh.renderer.sortingOrder = 6;
		rightmesh.anchor = TextAnchor.MiddleRight;
		rightmesh.alignment = TextAlignment.Right;
		// The last line goes through PlayerPrefsManager.formatTime, so a time of 75 seconds shows
		// as 1:15.
		rightmesh.color = Color.white;
		// Lines here must stay in the same order as the labels in leftmesh.
		rightmesh.text = statemanager.GetScore() + "\n" + statemanager.GetPopped() + "\n" + statemanager.GetChain() + "\n" + PlayerPrefsManager.formatTime(statemanager.GetTime());
		
		// The buttons sit at x 0.35 and 0.65 and 30% up, below the text block centred at 60%.
		retrybutton = Instantiate(StateManager.buttonGO, Camera.main.ViewportToWorldPoint(new Vector3(0.35f, 0.3f, 1)), Quaternion.identity) as GameObject;
		(retrybutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Buttons/RetryButton1", typeof(Sprite)) as Sprite;
		statemanager.Scale(retrybutton, -1, Camera.main.orthographicSize * 0.1f);
		retrybehavior = retrybutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		(retrybutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
		
		menubutton = Instantiate(StateManager.buttonGO, Camera.main.ViewportToWorldPoint(new Vector3(0.65f, 0.3f, 1)), Quaternion.identity) as GameObject;
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Buttons/MainMenuButton1", typeof(Sprite)) as Sprite;
		statemanager.Scale(menubutton, -1, Camera.main.orthographicSize * 0.1f);
		menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
	}
	
	public virtual void Update ()
	{
		// Retry is checked first, so if both buttons read pushed in the same frame, only the
		// in-game state is set.
		if (retrybehavior.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
		{
			statemanager.SetState(StateManager.IN_GAME);
			// Only this component is destroyed, not its GameObject, because that object also
			// carries StateManager and the other managers that Start found there.
			Destroy(this);
		}
		else if (menubehavior.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
		{
			statemanager.SetState(StateManager.MAIN_MENU);
			Destroy(this);
		}
	}
	
	/// <summary>
	/// The overlay, texts and buttons are separate scene objects, so destroying this component
	/// alone would leave them on screen; this removes them.
	/// </summary>
	public virtual void OnDestroy ()
	{
		Destroy(BGOverlay);
		Destroy(lefttext);
		Destroy(righttext);
		Destroy(retrybutton);
		Destroy(menubutton);
	}
}
