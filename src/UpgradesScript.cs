/*
 * Builds and runs the shop screen: Start instantiates a scrollable purchase panel on the secondary
 * camera, a currency readout, a powers tab, a back button and five purchase buttons, then Update
 * polls those buttons every frame. The back button returns to the main menu, the powers tab swaps
 * this component for AbilitySelectManager, and a purchase button starts an in-app purchase. Both
 * exits destroy this component, and OnDestroy then removes every object Start created and turns
 * the secondary camera back off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UpgradesScript : MonoBehaviour 
{

	public GameObject superparent;
	public ScrollBehavior scroll;
	public float SUPER_MIN_Y;
	public float SUPER_MAX_Y;


	public GameObject powersparent;

	public GameObject rmtparent;

	public GameObject overlay;
	public GameObject button;

	public GameObject PowersText;

	public GameObject CurrencyBox;

	public ArrayList[] Stars;

	public GameObject StarOn;
	public Sprite StarOnSprite;
	public GameObject StarOff;
	public Sprite StarOffSprite;

	public GameObject[] AbilityTexts;
	public Sprite[] AbilityTextSprites;

	public GameObject[] PurchaseAbilityButtons;
	public Sprite[] PurchaseAbilitySprites;

	public GameObject[] nextrank;
	public Sprite[] nextranks;

	public float expandamount = 0.4f;
	public int expanded = -1;

	public ButtonBehavior[] rmtbuttons;

	//back button
	public GameObject menubutton;
	public Sprite menusprite;
	public ButtonBehavior menubehavior;
	
	public StateManager statemanager;

	public Font font;

	public GameObject currencytext;
	public TextMesh currencymesh;
	public int oldcurrency;


	public Camera cam;

	public GameObject powerstab;
	public GameObject upgradestab;
	public ButtonBehavior powerstabbehavior;

	/// <summary>
	/// A coroutine, so it can wait for the end of its first frame before resizing the back button's
	/// collider; Update may already run during that frame, but every field it reads is assigned
	/// before the yield.
	/// </summary>
	public IEnumerator Start () 
	{

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			FlurryAgent.Instance.logEvent("Opened shop");
		
		//get some resources we're gonna need
		overlay = StateManager.overlayGO;
		button = StateManager.buttonGO;
		statemanager = gameObject.GetComponent("StateManager") as StateManager;


		//instantiate a scroll surface for upgrades stuff

		cam = GameObject.FindWithTag("SecondaryCamera").camera as Camera;
		cam.enabled = true;
		
		superparent = Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(0.5f,0.5f,0f)), Quaternion.identity) as GameObject;
		scroll = (ScrollBehavior)superparent.AddComponent("ScrollBehavior");
		// The scroll range spans from the camera's height up by half its orthographic size; with
		// the camera at y=2 and size 10, the panel scrolls between 2 and 7.
		SUPER_MIN_Y = cam.transform.position.y;
		SUPER_MAX_Y = cam.transform.position.y + cam.orthographicSize * 0.5f;
		scroll.SetMinMax(SUPER_MIN_Y,SUPER_MAX_Y);
		
		CurrencyBox = Instantiate(overlay, Camera.main.ViewportToWorldPoint(new Vector3(0.975f,0.99f,1f)), Quaternion.identity) as GameObject;
		(CurrencyBox.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/Shop/Currency",typeof(Sprite)) as Sprite;
		statemanager.Scale(CurrencyBox,Camera.main.orthographicSize*0.25f,-1);
		(CurrencyBox.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 7;
		
		powerstab = Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0.3f,0.9f,1f)), Quaternion.identity) as GameObject;
		(powerstab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/Shop/PowersText",typeof(Sprite)) as Sprite;
		powerstabbehavior = powerstab.GetComponent("ButtonBehavior") as ButtonBehavior;
		(powerstab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 3;
		// Unity hands back a copy of the color, so the lowered alpha only takes effect once it is
		// assigned back to the renderer.
		var color = (powerstab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color;
		color.a = 0.6f;
		(powerstab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color;
		
		// Made from the overlay prefab rather than the button prefab, so it has no ButtonBehavior
		// and Update never reads it.
		upgradestab = Instantiate(overlay, Camera.main.ViewportToWorldPoint(new Vector3(0.7f,0.9f,1f)), Quaternion.identity) as GameObject;
		(upgradestab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = Resources.Load("Backgrounds/Shop/ShopButton",typeof(Sprite)) as Sprite;
		statemanager.Scale(upgradestab,Camera.main.orthographicSize*0.7f,-1);
		(upgradestab.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 3;
		
		
		
		
		
		// The loaded prefab is replaced by its instance; parenting it under the scroll surface
		// makes it scroll, and later be destroyed, with that surface.
		rmtparent = Resources.Load("RMTShop") as GameObject;
		rmtparent = Instantiate(rmtparent, cam.ViewportToWorldPoint(new Vector3(0.5f,0.5f,0f)), Quaternion.identity) as GameObject;
		rmtparent.transform.parent = superparent.transform;
		// The array order fixes the product index used in Update: the button under "1500" is index
		// 0, and the one under "80000" is index 4.
		rmtbuttons = new ButtonBehavior[] {
			(ButtonBehavior)(rmtparent.transform.Find("1500").Find("Price")).gameObject.GetComponent(typeof(ButtonBehavior)),
			(ButtonBehavior)(rmtparent.transform.Find("4000").Find("Price")).gameObject.GetComponent(typeof(ButtonBehavior)),
			(ButtonBehavior)(rmtparent.transform.Find("12500").Find("Price")).gameObject.GetComponent(typeof(ButtonBehavior)),
			(ButtonBehavior)(rmtparent.transform.Find("32000").Find("Price")).gameObject.GetComponent(typeof(ButtonBehavior)),
			(ButtonBehavior)(rmtparent.transform.Find("80000").Find("Price")).gameObject.GetComponent(typeof(ButtonBehavior))
		};
		
		
		menusprite = Resources.Load("Buttons/BackArrow",typeof(Sprite)) as Sprite;
		menubutton = Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0,1,1)), Quaternion.identity) as GameObject;
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = menusprite;
		statemanager.Scale(menubutton,-1,Camera.main.orthographicSize*0.07f);
		
		menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 3;
		
		
		font = Resources.Load("Fonts/FantasticParty") as Font;
		
		currencytext = StateManager.textGO;
		currencytext = Instantiate(currencytext, Camera.main.ViewportToWorldPoint(new Vector3(0.96f,0.99f,1)), Quaternion.identity) as GameObject;
		currencytext.transform.localScale = new Vector3(0.04f,0.04f,1);
		currencymesh = currencytext.GetComponent(typeof(TextMesh)) as TextMesh;
		currencymesh.font = font;
		currencymesh.fontSize = 100;
		
		currencymesh.renderer.sortingLayerName = "UI";
		currencymesh.renderer.sortingOrder = 10;
		currencymesh.anchor = TextAnchor.UpperRight;
		currencymesh.alignment = TextAlignment.Right;
		
		currencymesh.color = Color.white;
		currencymesh.text = PlayerPrefsManager.getValue("Currency")+"";

	 
		
		//wait until end of frame so it loads collider correctly
		yield return new WaitForEndOfFrame();
		(menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = (menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size *1.05f;
	}
	// Update is called once per frame
	public void Update () 
	{
		// The text is rebuilt only when the stored value no longer equals the cached copy, rather
		// than on every frame.
		object currency = PlayerPrefsManager.getValue("Currency");
		if(!object.Equals(currency, oldcurrency))
		{
			currencymesh.text = currency+"";
			oldcurrency = System.Convert.ToInt32(currency);
		}
		int buttonState;
		int i;
		
		buttonState = menubehavior.getButtonState();
		(menubutton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = menusprite;
		
		if(buttonState == ButtonBehavior.BUTTON_PUSHED)
		{
			statemanager.SetState(StateManager.MAIN_MENU);
			// Destroy is deferred until the end of the frame, so the rest of this Update still
			// runs; OnDestroy then does the cleanup.
			Object.Destroy(this);
		}
		
		
		buttonState = powerstabbehavior.getButtonState();
		if(buttonState == ButtonBehavior.BUTTON_PUSHED)
		{
			Object.Destroy(this);
			// The replacement component is added to this same object, so it can reach the
			// StateManager component that Start looked up here.
			this.gameObject.AddComponent("AbilitySelectManager");
			

			
		}
		
		
		// The bound of 5 must match the length of rmtbuttons built in Start.
		for(i=0; i<5; i++)
		{
			var rmtbutton = rmtbuttons[i];
			buttonState = rmtbutton.getButtonState();
			// Presses are ignored while the scroll speed is 0.1 or more, so a swipe that ends on a
			// price button does not start a purchase.
			if(buttonState == ButtonBehavior.BUTTON_PUSHED && !(scroll.speed >= 0.1f))
			{
				oldcurrency = System.Convert.ToInt32(PlayerPrefsManager.getValue("Currency"));
				// Product ids count from 1, so index 2, the button under "12500", requests
				// "dd.currency.3".
				IAPManager.buyItem("dd.currency."+(i+1));
			}
				
		}
		
	}
	
	public void OnDestroy()
	{
		// Destroying superparent also takes the purchase panel parented to it.
		Object.Destroy(superparent);
		Object.Destroy(menubutton);
		Object.Destroy(CurrencyBox);
		Object.Destroy(currencytext);
		Object.Destroy(powerstab);
		Object.Destroy(upgradestab);
		cam.enabled = false;
	}
}
