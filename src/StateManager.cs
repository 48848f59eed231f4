/*
 * Runs the app's screen flow from one persistent component. Start does a one-time data wipe,
 * crediting a returning player, and begins an analytics session on Android or iOS. It then builds
 * the layered background sprites and a loading screen, and adds sound and achievement components.
 * Update counts a frame-based splash down until dots are loaded, then reacts to each change of
 * current_state by removing the components of the state left behind and adding the one for the new
 * state. End-of-game figures pass through SetStats and the getters, and suspending the app
 * mid-game pauses the game and adds a pause menu.
 */
using System.Collections; 
using UnityEngine;
 
[System.Serializable]
public class StateManager : MonoBehaviour
{

	public static Rect SCREEN_RECT = new Rect();
	public static int START_LOADING;
	public bool gamePaused = false;

	public int current_state; // Tells what the app should lock on
	public int old_state; // Remembers the previous state
	//These are for going to and from the game        
	public int lastscore;
	public int lastdotspopped;
	public int lastchain;
	public int lasttime;
	public int lastfrenzy;
	public int lastco2;
	public int[] lastdp;
	public int[] lastds;
	public int[] lastpu;
	public GameObject Dot;
	public Texture2D disabled;
	public float fontsize;
	public bool inProgress = false;
	public Texture2D Splash;
	public GameObject loadscreen;
	public float splashTime;
	public float splashFade;
	public float SPLASH_TIME;
	public bool loading;
	public bool dotsloaded = false;
	public Font axe;
	public GUIStyle tempGUI = GUIStyle.none;
	public float width;
	public float height;
	public float x;
	public float y;

	// Static gameobjects to copy
	public GameObject PauseScreen = null; // Gameobject for the game to copy
	public GameObject background = null; // Background for the game
	public SoundManager SoundControl;
	public GameObject grassback;
	public Sprite grasssprite;
	public GameObject mountainback;
	public Sprite mountainsprite;
	public GameObject scenery;
	public GameObject cloudsback;
	public Sprite cloudssprite;
	public GameObject skyback;
	public Sprite skysprite;
	public GameObject starsback;
	public Sprite starssprite;
	public AchievementManager achievementmanager;
    public Camera cam;
    public static GameObject overlayGO = null;
    public static GameObject buttonGO = null;
    public static GameObject textGO = null;
    /// <summary>
    /// Codes held in current_state; Update maps each one to the component it adds.
    /// </summary>
    public static int MAIN_MENU = 1;
	public static int IN_GAME = 2;
	public static int GAME_OVER = 3;
	public static int ABILITY_SELECT = 4;
	public static int STAT_SCREEN = 5;
	public static int OPTIONS_SCREEN = 6;
	public static int INFO_SCREEN = 7;

	/// <summary>
	/// Returning IEnumerator makes Unity run Start as a coroutine, so it can wait for the end of a
	/// frame partway through setup.
	/// </summary>
	public IEnumerator Start () {
		//if dont have option to know if new, 1st time
		if (!PlayerPrefs.HasKey ("Wiped")) {
						//old data might not be wiped
						if (PlayerPrefs.HasKey ("FirstTime") && PlayerPrefs.GetInt ("FirstTime") == 0) {
								int credit = 15000;
								
								// ActivePowerupLevel is read as decimal digits, the five lowest
								// each being one power's level: level 1 adds 1000, level 2 adds
								// 4000, level 3 adds 13000, and any other digit adds nothing.
								int tot = PlayerPrefs.GetInt("ActivePowerupLevel");
								credit += PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency"));
								int count = 0;
								while(count < 5){
									int a = tot%10;

//Currency per level of selected powers
									if( a == 1){
										credit += 1000;
									}else if(a == 2){
										credit += 4000;
									}else if(a == 3){
										credit += 13000;
									}else{
										credit += 0;
									}
									
									
									tot = tot/10;
									Debug.Log(credit);
									count += 1;
								}
								// Worked example: stored currency 500 and ActivePowerupLevel 312
								// give digits 2,1,3,0,0, so 15000 + 500 + 4000 + 1000 + 13000 -
								// 1000 = 32500.
								credit -= 1000;

				
				// Credit is computed before the reset because the reset clears the very values it
				// reads.
				PlayerPrefsManager.reset (); //wipe shared prefs
				yield return new WaitForEndOfFrame(); 
				//add previously gained Star Dots and 15000
				InventoryManager.Increment("Currency", credit);
				InventoryManager.Increment("totalcurrencyearned", credit);
				if(Application.platform  == RuntimePlatform.Android){
					AndroidMessage.Create
						("Thank You!","Unfortunately, with this update all previous data except for Star Dots acquired will be wiped. However, for your continued support you have been awarded 15000 Star Dots to get you started!");
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
					IOSNative.showMessage ("Thank You!", "Unfortunately, with this update all previous data except for Star Dots acquired will be wiped. However, for your continued support you have been awarded 15000 Star Dots to get you started!");
				}
						} else {
				PlayerPrefsManager.reset ();
			}
			// Set on both branches, so neither the wipe nor the credit happens again on later
			// launches.
			PlayerPrefs.SetInt ("Wiped", 1); //don't wipe next time
		}
        if (Application.platform == RuntimePlatform.Android)
        {
            FlurryAgent.Instance.onStartSession("YOUR_FLURRY_ANDROID_API_KEY");
        }else if (Application.platform == RuntimePlatform.IPhonePlayer) { 
			FlurryAgent.Instance.onStartSession("YOUR_FLURRY_IOS_API_KEY");
		}
		// Prefabs are kept in static fields, so every instance shares them.
		overlayGO = Resources.Load("Overlay") as GameObject;
        buttonGO = Resources.Load("Button") as GameObject;
        textGO = Resources.Load("Text") as GameObject;
		float UnitsPerPixel = .01f;
		float PixelsPerUnit = 100;
		// Placed at the viewport's bottom-left corner, at depth 1 in front of the camera.
		grassback = (GameObject)Instantiate (
			overlayGO,
			Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, 1)),
			Quaternion.identity
		);
		
		
		//Set the sprite
		grasssprite = Resources.Load("Backgrounds/Grass", typeof(Sprite)) as Sprite;
		((SpriteRenderer)grassback.GetComponent (typeof(SpriteRenderer))).sprite = grasssprite;
		// Passing -1 for x scales uniformly by height. With orthographicSize 5, the sprite's
		// half-height becomes 5.5 world units, slightly taller than the screen.
		Scale (grassback, Camera.main.orthographicSize * 1.1f, -1);
		// The UI layer with order 1 draws the grass above the Background layer; the load screen's
		// order 2 draws above the grass.
		grassback.renderer.sortingLayerName = "UI";
		grassback.renderer.sortingOrder = 1;
		// Shifts the grass left by 1.1 screen half-widths and down by 2.3% of the orthographic
		// size.
		grassback.transform.position = new Vector3(-Camera.main.orthographicSize*Camera.main.aspect*1.1f, grassback.transform.position.y-Camera.main.orthographicSize*.023f,grassback.transform.position.z);
		
		
		mountainback=(GameObject) Instantiate (
			overlayGO,
			Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, 1)),
			Quaternion.identity
			);
		mountainsprite = Resources.Load("Backgrounds/Mountains", typeof(Sprite)) as Sprite;
		((SpriteRenderer)mountainback.GetComponent (typeof(SpriteRenderer))).sprite = mountainsprite;
		Scale (mountainback, Camera.main.orthographicSize, -1);
		mountainback.renderer.sortingLayerName = "Background";
		mountainback.renderer.sortingOrder = 4;
		
		// The load screen is centred and stretched to fill the screen on both axes; Update
		// destroys it once the splash ends.
		loadscreen=(GameObject) Instantiate (
			overlayGO,
			Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .5f, 1)),
			Quaternion.identity
			);
		((SpriteRenderer)loadscreen.GetComponent (typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/LoadingScreen2", typeof(Sprite)) as Sprite;
		Scale (loadscreen, Camera.main.orthographicSize, Camera.main.orthographicSize);
		loadscreen.renderer.sortingLayerName = "UI";
		loadscreen.renderer.sortingOrder = 2;

		// The Scenery prefab must contain children named Clouds, Sky and Stars, which are looked
		// up by name below.
		scenery=(GameObject) Instantiate (
			(Resources.Load("Scenery")as GameObject),
			Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .5f, 1)),
			Quaternion.identity
			);
		
		cloudsback = scenery.transform.Find("Clouds").gameObject;
		cloudssprite = Resources.Load("Backgrounds/Clouds", typeof(Sprite)) as Sprite;
		((SpriteRenderer)cloudsback.GetComponent (typeof(SpriteRenderer))).sprite = cloudssprite;
		cloudsback.transform.position = new Vector3(-3,0,0);
		Scale (cloudsback, Camera.main.orthographicSize * 3, -1);
				
		LoadDots();
		
		skyback = scenery.transform.Find("Sky").gameObject;
		skysprite = Resources.Load("Backgrounds/Sky", typeof(Sprite)) as Sprite;
		((SpriteRenderer)skyback.GetComponent (typeof(SpriteRenderer))).sprite = skysprite;
		skyback.transform.position = new Vector3(0,15,0);
		Scale (skyback, Camera.main.orthographicSize * 1.1f, Camera.main.orthographicSize * 4);
		
		starsback=scenery.transform.Find("Stars").gameObject;
		starssprite = Resources.Load("Backgrounds/Stars", typeof(Sprite)) as Sprite;
		((SpriteRenderer)starsback.GetComponent (typeof(SpriteRenderer))).sprite =starssprite;;
		starsback.transform.position=Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .5f, 1));
		Scale (starsback, Camera.main.orthographicSize, Camera.main.orthographicSize);
				
		// Components here and below are added by class name as strings.
		SoundControl = (SoundManager)gameObject.AddComponent ("SoundManager");


		Application.targetFrameRate = 60; // This is for a smooth result.
		Screen.orientation=ScreenOrientation.Portrait;


		current_state = MAIN_MENU; // Set initial state
		// -1 matches no state code, so the first Update after the splash sees a change and adds
		// MenuScript for MAIN_MENU.
		old_state = -1; // To keep track
		gamePaused = false; // Pause switch for the game
		
		disabled = Resources.Load("Pause Menu/DisableIcon") as Texture2D;
		enabled = false;
		// Update subtracts one per frame, so 30 frames is about half a second at the 60 fps
		// target.
		SPLASH_TIME = 30.0f;
		splashTime = SPLASH_TIME;
		loading = true;
		enabled = true;
		PauseScreen = null;
		yield return new WaitForEndOfFrame();
		achievementmanager = gameObject.AddComponent ("AchievementManager") as AchievementManager; //make sure achievementmanager exists throughout
		cam = Resources.Load ("SecondaryCamera", typeof(Camera)) as Camera;
		// Copies the camera prefab to a spot away from the scene at (50,50,-1) and disables it, so
		// it renders nothing until something enables it.
		cam = (Camera)Instantiate (cam, new Vector3(50,50,-1), Quaternion.identity);
		cam.enabled = false;
	}

	public virtual GameObject getBackground(){ //ez
		return background;
	}

	/// <summary>
	/// Loads every asset under Resources/Dots synchronously. dotsloaded is the flag Update waits on
	/// before it ends the splash.
	/// </summary>
	public virtual void LoadDots(){
		dotsloaded = false;
		Resources.LoadAll ("Dots");
		dotsloaded = true;
	}

	public virtual object getLevel() {
		return PlayerPrefsManager.getValue ("level");
		
	}

	public virtual bool GetLoading(){ //ez?
		return loading;
	}

	public virtual void Loaded() { //ez
		loading = false;
	}

	public virtual int GetState(){ //ez
		return current_state;
	}

	public virtual void SetState(int s){ //ez
		current_state = s;
	}
	
	/// <summary>
	/// Mathf.RoundToInt rounds halves to the even integer, so a time of 2.5 is stored as 2 and 3.5
	/// as 4.
	/// </summary>
	public virtual void SetStats (float score, int popped, int chain, float time) { //ez
		lastscore = Mathf.RoundToInt(score);
		lastdotspopped = popped;
		lastchain = chain;
		lasttime = Mathf.RoundToInt (time);
	} // Used to retain data after death

	public virtual int GetScore() { //ez
		return lastscore;
	}

	public virtual int GetPopped() { //ez
		return lastdotspopped;
	}

	public virtual int GetChain() { //ez
		return lastchain;
	}

	public virtual int GetTime() { //ez
		return lasttime;
	}

	public virtual GameObject GetDot() { //ez
		return Dot;
	}

	/// <summary>
	/// Only records the flag; it pauses nothing itself.
	/// </summary>
	public virtual void Paused (bool s) { //ez

		gamePaused = s;
	}

	public virtual void OnGUI() { // Deprecated, was used for a title screen

	}

	public virtual GameObject GetSky() { //ez
		return skyback;
	}
	
	public virtual GameObject GetClouds() { //ez
		return cloudsback;
	}

	public virtual GameObject GetStars() { //ez
		return starsback;
	}

	/// <summary>
	/// -1 means "unused axis". With both sizes given, x is set so the half-width equals aspect ×
	/// xSize, then y so the half-height equals ySize. With orthographicSize 5 and aspect 0.5625,
	/// Scale(obj,5,5) gives half-extents of 2.8125 × 5, filling the screen. With one size given,
	/// the scale is uniform and keeps the sprite's proportions.
	/// </summary>
	public virtual void Scale (GameObject obj, float xSize, float ySize) {
		if (xSize != -1 && ySize != -1) {
			Vector3 scale = obj.transform.localScale;
			scale.x *= Camera.main.aspect * xSize / obj.renderer.bounds.extents.x;
			obj.transform.localScale = scale;
			// Re-reads the scale after the x change so the y multiplication builds on it.
			scale = obj.transform.localScale;
			scale.y *= ySize / obj.renderer.bounds.extents.y;
			obj.transform.localScale = scale;
		}else if(xSize == -1){
			obj.transform.localScale *= ySize / obj.renderer.bounds.extents.y;
		}else{
			obj.transform.localScale *= Camera.main.aspect * xSize / obj.renderer.bounds.extents.x;
		}
	} // To make sure things aren't doompy

	public virtual void Update() { // Loading
		if (splashTime > 0) { // Counts to zero
			splashTime --;
			// If the dots are not loaded when the count hits zero, it is pushed back to 1 so the
			// next frame checks again. The state logic starts only on the frame after the count
			// has stayed at zero.
			if(splashTime <= 0){
				if(!dotsloaded){
					splashTime ++;
				}else{
					Destroy(loadscreen);
				}
			}
		} else {
            // If the old state is different than the new state
            if (old_state != current_state) {
				Debug.Log ("state changed");
				// Leaving IN_GAME removes the game's components. GameScript is kept when the new
				// state is GAME_OVER, so the game-over branch below decides its fate.
				if(old_state == IN_GAME){
					Debug.Log ("EXITED");
					if(current_state !=GAME_OVER){
                    	Destroy (gameObject.GetComponent ("GameScript"));
                    }
                    Destroy(gameObject.GetComponent("PowerupManager"));
                    Destroy(gameObject.GetComponent("ScoreManager"));
					// FindGameObjectWithTag returns a single object, so only one object tagged
					// toDestroy is removed per exit.
					DestroyImmediate(GameObject.FindGameObjectWithTag("toDestroy"));
				}
             	if (current_state == GAME_OVER) {
					// A nonzero NewFirstTime marks the tutorial run. Game over then clears the
					// flag and redirects to IN_GAME, and the IN_GAME block below, now seeing 0,
					// adds GameScript in the same frame.
					if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue ("NewFirstTime")) == 0) {
						Debug.Log ("GAMEOVER");
						Destroy (gameObject.GetComponent ("GameScript"));
						gameObject.AddComponent ("GameOverScript");
					}else{
						Debug.Log ("firsttime = 1");
						current_state = IN_GAME;
						PlayerPrefsManager.setValue ("NewFirstTime", 0);
					}
				}
				if(current_state == MAIN_MENU) {
					gameObject.AddComponent("MenuScript");
				}
                if (current_state == ABILITY_SELECT) {
					// This block and the game-over block come before the IN_GAME check so their
					// redirects to IN_GAME are handled in the same pass. With the flag set, the
					// tutorial starts with ActivePowerup forced to "Bomb".
					if(PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("NewFirstTime")) == 0){
						gameObject.AddComponent ("AbilitySelectManager");
					}else{
						current_state = IN_GAME;
					}
				}
                if (current_state == IN_GAME) {
					if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue ("NewFirstTime")) == 0) {
						gameObject.AddComponent ("GameScript");
					} else {
						PlayerPrefsManager.setValue ("ActivePowerup", "Bomb");
						gameObject.AddComponent ("TutorialScript");
						
					}
				}
					
				
				if(current_state == STAT_SCREEN){
					gameObject.AddComponent("StatMenu");
				}
				if(current_state == INFO_SCREEN){
					gameObject.AddComponent("InfoMenu");
				}
				if(current_state == OPTIONS_SCREEN){
					gameObject.AddComponent("OptionsMenu");
				}
			}
			
			// Runs after any redirect, so the redirected state is recorded and is not handled
			// again next frame.
			old_state = current_state;// The state is constant until it is changed again
		}
	}

	public virtual void OnApplicationPause(bool pause)
	{
		if (pause)
		{
            // Unity method that is called when the application is suspended (like quitting the game)
            if (Application.platform == RuntimePlatform.Android)
            {
                FlurryAgent.Instance.onEndSession();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                FlurryAgent.Instance.onEndSession();
            }
			Debug.Log ("application paused");
			if(current_state == IN_GAME){
				// The game is paused and a PauseMenu added only mid-game outside the tutorial,
				// when the continue screen is not showing and the game is not already paused.
				if(PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("NewFirstTime")) == 0 && !((GameScript)gameObject.GetComponent(typeof(GameScript))).continuescreen){
					if(!((GameScript)gameObject.GetComponent(typeof(GameScript))).paused) {
						((GameScript)gameObject.GetComponent(typeof(GameScript))).Pause(true);
						gameObject.AddComponent("PauseMenu");
					}
                }
			}
			
		} else {
			// Resuming starts a new analytics session, matching the one ended on pause.
			if (Application.platform == RuntimePlatform.Android)
			{
				FlurryAgent.Instance.onStartSession("YOUR_FLURRY_ANDROID_API_KEY");
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				FlurryAgent.Instance.onStartSession("YOUR_FLURRY_IOS_API_KEY");
			}
			Debug.Log ("application unpaused");
		}
	}

	public virtual void OnApplicationQuit()
	{
		Debug.Log("application closed");
		if (Application.platform == RuntimePlatform.Android)
		{
			FlurryAgent.Instance.onEndSession();
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			FlurryAgent.Instance.onEndSession();
		}
        // Unity method that is called when the application is truly closed
	}

	public virtual void Main()
	{
		
	}
}
