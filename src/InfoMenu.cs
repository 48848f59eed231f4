/*
 * Builds an info screen from clones of StateManager's shared overlay and button templates: a dark
 * backdrop, the info image above it, and a back arrow on top, layered by sorting orders 2, 3 and
 * 4. Each frame it polls the arrow's ButtonBehavior. Once the arrow is pushed, it switches
 * StateManager to the main menu and destroys itself, and OnDestroy then removes the three clones.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class InfoMenu : MonoBehaviour {
	
	public GameObject menubutton;
	public Sprite menusprite;
	public ButtonBehavior menubehavior;
	public GameObject infooverlay;
	public GameObject backoverlay;
	public StateManager statemanager;
	
	public virtual IEnumerator Start() {
		// StateManager must sit on this same GameObject, since Start and Update both call into it.
		statemanager = gameObject.GetComponent("StateManager") as StateManager;
		backoverlay = StateManager.overlayGO;
		// Cloning the template lets this screen change the sprite and colour without altering
		// StateManager.overlayGO itself.
		backoverlay = Instantiate(backoverlay, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		((SpriteRenderer)backoverlay.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/Shop/RMTOverlay/DarkScreenOverlay", typeof(Sprite)) as Sprite;
		Color tempColor = ((SpriteRenderer)backoverlay.GetComponent(typeof(SpriteRenderer))).color;
		// Forces full opacity whatever alpha the template carries.
		tempColor.a = 1;
		((SpriteRenderer)backoverlay.GetComponent(typeof(SpriteRenderer))).color = tempColor;
		statemanager.Scale(backoverlay, Camera.main.orthographicSize, Camera.main.orthographicSize);
		
		((SpriteRenderer)backoverlay.GetComponent(typeof(SpriteRenderer))).sortingOrder = 2;
		
		infooverlay = StateManager.overlayGO;
		infooverlay = Instantiate(infooverlay, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		((SpriteRenderer)infooverlay.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/InfoScreen", typeof(Sprite)) as Sprite;
		statemanager.Scale(infooverlay, -1, Camera.main.orthographicSize);
		
		((SpriteRenderer)infooverlay.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		
		//Menu button
		menusprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		menubutton = StateManager.buttonGO;
		// Viewport point (0,1) is the camera's top-left corner, so the arrow spawns there.
		menubutton = (GameObject)Instantiate(menubutton, Camera.main.ViewportToWorldPoint(new Vector3(0,1,1)), Quaternion.identity);
		((SpriteRenderer)menubutton.GetComponent(typeof(SpriteRenderer))).sprite = menusprite;
		statemanager.Scale(menubutton, -1, Camera.main.orthographicSize * 0.07f);
		menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		((SpriteRenderer)menubutton.GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
		
		//Waits for the end of frame to change boxcollider
		//Boxcollider is too small by default, checked it, can't find where
		//it's changed exactly.
		
		yield return new WaitForEndOfFrame();
		((BoxCollider2D)menubutton.GetComponent(typeof(BoxCollider2D))).size = ((BoxCollider2D)menubutton.GetComponent(typeof(BoxCollider2D))).size * 1.05f;
	}
	
	public virtual void Update() {
		// Start assigns menubehavior before its yield, so it is already set by the first Update.
		int buttonstate = menubehavior.getButtonState();
		if (buttonstate == ButtonBehavior.BUTTON_PUSHED) {
			statemanager.SetState(StateManager.MAIN_MENU);
			// This removes only the component, which triggers OnDestroy below.
			UnityEngine.Object.Destroy(this);
		}
	}
	
	public virtual void OnDestroy() {
		// OnDestroy also runs when the whole GameObject is destroyed, so the clones are removed in
		// either case.
		UnityEngine.Object.Destroy(menubutton);
		UnityEngine.Object.Destroy(infooverlay);
		UnityEngine.Object.Destroy(backoverlay);
	}
}
