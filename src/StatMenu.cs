/*
 * Builds and runs a statistics screen. Start runs as a coroutine: it clones template objects held
 * by StateManager into a full-screen darkened overlay, a back-arrow button and two text columns,
 * then fills the columns with labels and with stored values read through PlayerPrefsManager.
 * Update then polls the button each frame. When the button is pushed, it returns to the main menu
 * and destroys this component, and OnDestroy removes the four clones.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatMenu : MonoBehaviour 
{
	//Menu Button Components
	public GameObject menubutton;
	public UnityEngine.Sprite menusprite;
	public ButtonBehavior menubehavior;
	
	//Darkening Background
	public GameObject BGOverlay;
	
	//Level Management
	public StateManager statemanager;
	
	//Text Components
	public GameObject lefttext;
	public TextMesh leftmesh;
	public GameObject righttext;
	public TextMesh rightmesh;
	
	public AchievementManager achievemanager;
	
	// Use this for initialization
	IEnumerator Start () {
		
		statemanager = gameObject.GetComponent("StateManager") as StateManager;
		achievemanager = gameObject.GetComponent("AchievementManager") as AchievementManager;
		
		Font newFont = Resources.Load("Fonts/FantasticParty") as Font;
		
		BGOverlay = StateManager.overlayGO;
		// The clone replaces the template reference, so OnDestroy destroys only this copy and
		// never the shared template.
		BGOverlay = Instantiate(BGOverlay, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		(BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/Shop/RMTOverlay/DarkScreenOverlay", typeof(Sprite)) as Sprite;
		Color overlayColor = (BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
      	// An alpha of 1 makes the overlay fully opaque.
      	overlayColor.a = 1;  
		(BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = overlayColor;
		statemanager.Scale(BGOverlay, Camera.main.orthographicSize, Camera.main.orthographicSize);
		(BGOverlay.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 4;
		
		menusprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		menubutton = StateManager.buttonGO;
		// Viewport point (0, 1) is the top-left corner of the camera view, and z 1 places the
		// button one unit in front of the camera.
		menubutton = Instantiate(menubutton, Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1)), Quaternion.identity) as GameObject; 
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = menusprite;
		statemanager.Scale(menubutton, -1, Camera.main.orthographicSize * 0.07f);
		menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
		
		// The collider is resized only after the frame ends, once the sprite and scale set above
		// have taken effect. It is then grown by 5%, so the tap area is slightly larger than the
		// arrow.
		yield return new WaitForEndOfFrame();
		(menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = (menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size * 1.05f;
		
		lefttext = StateManager.textGO;
		// This column sits at 10% of the screen width and is anchored MiddleLeft, while the value
		// column sits at 90% and is anchored MiddleRight, so both columns grow inward from the
		// screen edges.
		lefttext = Instantiate(lefttext, Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.5f, 1)), Quaternion.identity) as GameObject;
		lefttext.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		leftmesh = lefttext.GetComponent(typeof(TextMesh)) as TextMesh;
		leftmesh.font = newFont;
		leftmesh.fontSize = 100;
		leftmesh.renderer.sortingLayerName = ("UI");
		leftmesh.renderer.sortingOrder = 6;
		leftmesh.anchor = TextAnchor.MiddleLeft;
		leftmesh.alignment = TextAlignment.Left;
		leftmesh.color = Color.white;
		// The line order must match the order of the values built for rightmesh below.
		leftmesh.text = "Progress\nHighest Score\nLongest Chain\nLongest Game\nTotal Time Played\nDots Popped\nStar Dots Earned\nStar Dots Spent";
		
		righttext = StateManager.textGO;
		righttext = Instantiate(righttext, Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.5f, 1)), Quaternion.identity) as GameObject;
		righttext.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		rightmesh = righttext.GetComponent(typeof(TextMesh)) as TextMesh;
		rightmesh.font = newFont;
		rightmesh.fontSize = 100;
		rightmesh.renderer.sortingLayerName = ("UI");
		rightmesh.renderer.sortingOrder = 6;
		rightmesh.anchor = TextAnchor.MiddleRight;
		rightmesh.alignment = TextAlignment.Right;
		rightmesh.color = Color.white;
		
		int progress = 0;
		int powerlevels = System.Convert.ToInt32(PlayerPrefsManager.getValue("ActivePowerupLevelFull"));
		// This loop sums the five lowest decimal digits of the stored value. For example, 31204
		// gives 4+0+2+1+3 = 10.
		for (int i = 0; i < 5; i++)
		{
			int digit = powerlevels;
			digit = (int)(digit / Mathf.Pow(10, i));
			digit = digit % 10;
			progress += digit;
		}
		// The progress sum and the unlocked achievement count are scaled against 64. For example,
		// (10 + 6) * 100 / 64 = 25 gives "25 %".
		rightmesh.text = (Mathf.RoundToInt((progress + achievemanager.getAchievementsUnlocked()) * 100 / 64f) + " %")+"\n"
			+	PlayerPrefsManager.getValue("hiscore")+"\n"
				+	PlayerPrefsManager.getValue("longestchain")+"\n"
				+	PlayerPrefsManager.formatTime(System.Convert.ToInt32(PlayerPrefsManager.getValue("longestgame")))+"\n"
				+	PlayerPrefsManager.formatTime(System.Convert.ToInt32(PlayerPrefsManager.getValue("totaltimeplayed")))+"\n"
				+	PlayerPrefsManager.getValue("totaldotspopped")+"\n"
				+	PlayerPrefsManager.getValue("totalcurrencyearned")+"\n"
				+	PlayerPrefsManager.getValue("totalcurrencyspent");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The button state is polled every frame rather than delivered through an event.
		int menustate = menubehavior.getButtonState();
		if(menustate == ButtonBehavior.BUTTON_PUSHED)
		{
			statemanager.SetState(StateManager.MAIN_MENU);
			// This destroys only this component, not its GameObject, and it triggers OnDestroy to
			// clean up the clones.
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		Destroy(menubutton);
		Destroy(BGOverlay);
		Destroy(lefttext);
		Destroy(righttext);
	}
}
