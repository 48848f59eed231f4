/*
 * Shows a purchase overlay that pauses the game until it is dismissed. Start freezes time, turns
 * off every BoxCollider2D in the scene and the secondary camera, then spawns the overlay prefab.
 * It sizes the overlay to the main camera and collects its five price buttons and the back arrow.
 * Update polls those buttons each frame and starts a purchase for whichever one is pushed. Pushing
 * the back arrow destroys this component, and OnDestroy undoes the pause, the collider and camera
 * changes, and removes the overlay.
 */
using UnityEngine;
	using System.Collections;
	
	public class RMTOverlayManager : MonoBehaviour
	{
	    public GameObject rmtoverlay;
	 
	    public ButtonBehavior[] rmtbuttons;
	    public ButtonBehavior quitbutton;
	
	    public Camera cam;
	    public bool cenabled;
	
	    public IEnumerator Start()
	    {
	        Time.timeScale = 0;
	       
	        var colliders = FindObjectsOfType(typeof (BoxCollider2D));
	        for (var i = 0; i < colliders.Length; i++){
	            ((BoxCollider2D)colliders[i]).enabled = false;
	        }
	
	        cam = GameObject.FindWithTag("SecondaryCamera").GetComponent("Camera") as Camera;
	        // Remember whether the secondary camera was on, so that OnDestroy turns it back on
	        // only in that case.
	        cenabled = cam.enabled;
	        if (cenabled)
	            cam.enabled = false;
	        
	        rmtoverlay = Instantiate (Resources.Load("RMTOverlay") as GameObject, new Vector3(0f, 0.622f, 0f), Quaternion.identity) as GameObject;
	
	        // The scale factor is orthographicSize divided by the Overlay child's world width
	        // (twice its extents). For example, a size of 5 and an extents.x of 1.25 give a factor
	        // of 2.
	        rmtoverlay.transform.localScale = rmtoverlay.transform.localScale * (Camera.main.orthographicSize/(2*rmtoverlay.transform.Find("Overlay").gameObject.renderer.bounds.extents.x));
	        TextMesh RMTTip = rmtoverlay.transform.Find("RMTTip").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	        RMTTip.renderer.sortingLayerName = "UI";
	        RMTTip.renderer.sortingOrder = 8;
	        RMTTip.fontSize = 100;
	        RMTTip.transform.localScale = new Vector3(0.07f, 0.07f, 1);
	        RMTTip.text = "You don't have enough currency,\ngrab more Star Dots here!";
	        // Button order matters, because index i here becomes product number i+1 in Update.
	        rmtbuttons = new ButtonBehavior[] {
	                            rmtoverlay.transform.Find("1500").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
	                            rmtoverlay.transform.Find("4000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
	                            rmtoverlay.transform.Find("12500").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
	                            rmtoverlay.transform.Find("32000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
	                            rmtoverlay.transform.Find("80000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior
	                            };
	        quitbutton = rmtoverlay.transform.Find("BackArrow").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior;
	        yield return new WaitForEndOfFrame ();
	    }
	
	    public void Update ()
	    {
	        ButtonBehavior button = null;
	        int state;
	        // Update still runs while timeScale is 0, so the buttons keep responding during the
	        // pause.
	        for (var i=0; i<5; i++)
	        {
	        	button = rmtbuttons[i];
		        state = button.getButtonState();
		
		        if (state == ButtonBehavior.BUTTON_PUSHED)
		            IAPManager.buyItem("dd.currency." + (i+1));
		    }
	        state = quitbutton.getButtonState();
	        if (state == ButtonBehavior.BUTTON_PUSHED)
	            Destroy(this);
	    }
	
	    public void OnDestroy()
	    {
	        Destroy(rmtoverlay);
	
	        if (cenabled)
	            cam.enabled = true;
	        
	       	var colliders = FindObjectsOfType(typeof (BoxCollider2D));
	        for (var i = 0; i < colliders.Length; i++){
	            ((BoxCollider2D)colliders[i]).enabled = true;
	        }
	
	       	Time.timeScale = 1;
	    }
	}
