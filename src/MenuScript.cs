/*
 * Builds and runs the main menu. Start creates the tap-to-play button, the falling logo, the menu
 * prefab with its child buttons and a version label, and puts the sky, cloud and star animators
 * into their menu states. Update then polls each button's ButtonBehavior every frame. It decides
 * which child buttons are clickable from the menu Animator's current state, and hands control to
 * StateManager for the ability select, info or stat screens, destroying this component when it
 * does. OnDestroy removes what Start instantiated. StateManager and SoundManager are read from
 * this same GameObject and called at once, so both must be attached.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class MenuScript : MonoBehaviour {
	
	
	public	Rect	SCREEN_RECT;
	public	GameObject	menu;
	public	StateManager		state;
	public	int		level;
	public	int		next_state;
	public	float	MB_animation_timer;
	public	float	MB_ANIMATE_TIME = 9f;
	public	Texture2D Splash;
	/// <summary>
	/// Starts at SPLASH_TIME and drops by one each Update frame while loading is true, so 120
	/// reaches zero after 120 frames.
	/// </summary>
	public	float splashFade;
	public	float SPLASH_TIME;
	/// <summary>
	/// Copied once from StateManager in Start and not refreshed afterwards.
	/// </summary>
	public	bool loading;
	
	public 	Color[] colors = new Color[] {new Color(0.7215686f,0.5960785f,1f), new Color(0.5764706f,0.6901961f,1f), new Color(0.5176471f,0.8117647f,1f)};
	public	GameObject background;
	/// <summary>
	/// Either 0 (menu retracted) or 1 (menu expanded), flipped by each push of the expand button.
	/// </summary>
	public 	int extended;
	public  GameObject menubutton;
	public  GameObject expandbutton;
	public  GameObject objectivebutton;
	public  GameObject statbutton;
	public  GameObject leaderbutton;
	public  GameObject creditbutton;
	public  GameObject musicbutton;
	public  GameObject soundbutton;
	public  Sprite disabled;
	public	GameObject[] disabledicons;
	public  GameObject playbutton;
	
	/// <summary>
	/// Filled by scoreCallback, one entry per line of the received text.
	/// </summary>
	public string[] scores;
	
	public AchievementManager Achievements;
	public SoundManager SoundControl;
	
	public GameObject text;
	
	public GameObject sky, clouds, stars;
	
	public GameObject logo, logoparent;
	public GameObject menubar;
	
	/// <summary>
	/// When true, Update parks the menu below the screen every frame; exitStat clears it.
	/// </summary>
	public bool stat = false;
	
	public GameObject versiontext;
	
	public TextMesh versionmesh;
	
	public IEnumerator Start() {
		// Lookup by type name with an as cast, so a missing component leaves the field null
		// instead of throwing here.
		Achievements = gameObject.GetComponent("AchievementManager") as AchievementManager;
		SoundControl = gameObject.GetComponent("SoundManager") as SoundManager;
		next_state = StateManager.ABILITY_SELECT;
		state = (StateManager) gameObject.GetComponent("StateManager");
		Splash = Resources.Load("Splash Screen/DalleRexSplash") as Texture2D;
		// Frame count, not seconds, because splashFade is decremented once per Update.
		SPLASH_TIME = 120f;
		splashFade = SPLASH_TIME;
		loading = state.GetLoading();
		SoundControl.PlayMusic("MenuSong");
		extended = 0;
		sky = state.GetSky();
		clouds = state.GetClouds();
		stars = state.GetStars();
		((Animator)sky.GetComponent(typeof(Animator))).SetTrigger("Stationary");
		((Animator)sky.GetComponent(typeof(Animator))).speed = 1.0f;
		((Animator)clouds.GetComponent(typeof(Animator))).SetTrigger("Stationary");
		((Animator)clouds.GetComponent(typeof(Animator))).speed = 1.0f;
		((Animator)stars.GetComponent(typeof(Animator))).SetTrigger("End");
		((Animator)stars.GetComponent(typeof(Animator))).speed = 1.0f;
		// Reused below for the logo's controller once the play button has taken this one.
		RuntimeAnimatorController AC = Resources.Load("Animations/Menu/TapToPlay", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		
		playbutton = StateManager.buttonGO;
		// The shared StateManager.buttonGO template is cloned, not moved, at viewport (0.5, 0.55):
		// horizontally centred, 55% up the screen, one unit in front of the camera.
		playbutton = (GameObject)Instantiate(playbutton, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.55f, 1.0f)), Quaternion.identity);
		((SpriteRenderer)playbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Buttons/TapToPlay0", typeof(Sprite)) as Sprite;
		((Animator)playbutton.GetComponent(typeof(Animator))).runtimeAnimatorController = AC;
		state.Scale(playbutton, Camera.main.orthographicSize, -1);
		
		logoparent = StateManager.overlayGO;
		// The logo is parented to this second overlay clone. The Logo animation's transform curves
		// then act in the parent's local space, and destroying logoparent in OnDestroy also
		// removes logo.
		logoparent = (GameObject)Instantiate(logoparent, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.75f, 1.0f)), Quaternion.identity);
		logo = StateManager.overlayGO;
		logo = (GameObject) Instantiate(logo, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.75f, 1.0f)), Quaternion.identity);
		((SpriteRenderer) logo.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/DotDropLogo", typeof(Sprite)) as Sprite;
		state.Scale(logo, Camera.main.orthographicSize, -1);
		logo.transform.parent = logoparent.transform;
		// An Animator is added here so the Logo controller can be assigned and the Fall trigger
		// fired.
		logo.AddComponent(typeof(Animator));
		AC = Resources.Load("Animations/Menu/Logo", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		((Animator) logo.GetComponent(typeof(Animator))).runtimeAnimatorController = AC;
		((Animator) logo.GetComponent(typeof(Animator))).SetTrigger("Fall");
		
		menubutton = Resources.Load("Menu") as GameObject;
		// The menu prefab is cloned at 65% height, but Update overwrites its position every frame
		// (50% height, or below the screen while stat is true).
		menubutton = (GameObject)Instantiate(menubutton, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.65f, 1.0f)), Quaternion.identity);
		
		// Transform.Find returns null for a missing child name, so reading gameObject on it
		// throws; each name must match a child of the Menu prefab.
		expandbutton = menubutton.transform.Find("Expand").gameObject;
		leaderbutton = menubutton.transform.Find("Leader").gameObject;
		objectivebutton = menubutton.transform.Find("Object").gameObject;
		creditbutton = menubutton.transform.Find("Credits").gameObject;
		statbutton = menubutton.transform.Find("Stat").gameObject;
		musicbutton = menubutton.transform.Find("Music").gameObject;
		soundbutton = menubutton.transform.Find("Sound").gameObject;
		stat = false;
		
		versiontext = StateManager.textGO;
		versiontext = (GameObject) Instantiate(versiontext, Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0, 1.0f)), Quaternion.identity);
		// A scale of 0.03 combined with fontSize 100 keeps the glyphs sharp while staying small in
		// world units.
		versiontext.transform.localScale = new Vector3(0.03f, 0.03f, 1);
		versionmesh = (TextMesh)versiontext.GetComponent(typeof(TextMesh));
		versionmesh.font = (Font) Resources.Load("Fonts/FantasticParty");
		versionmesh.fontSize = 100;
		versionmesh.renderer.sortingLayerName = "UI";
		versionmesh.renderer.sortingOrder = 6;
		// With a lower-right anchor placed at viewport (0.95, 0), the text grows up and to the
		// left from that corner, whatever the version string's length.
		versionmesh.anchor = TextAnchor.LowerRight;
		versionmesh.alignment = TextAlignment.Right;
		versionmesh.color = Color.black;
		// Reads the stored version value through PlayerPrefsManager.
		versionmesh.text = ("Version " + PlayerPrefsManager.getValue("version"));
		
		
		// Update can run before this coroutine resumes, so the buttons it reads are made before
		// the waits.
		yield return new WaitForEndOfFrame();
		
		// After two end-of-frame waits the collider is shrunk. Each dimension is scaled by 0.6, so
		// a 2 by 1 box becomes 1.2 by 0.6, 36% of the area.
		yield return new WaitForEndOfFrame();
		
		((BoxCollider2D) playbutton.GetComponent(typeof(BoxCollider2D))).size *= 0.6f;
		
	}
	
	/// <summary>
	/// Splits on newline only, so a trailing newline yields an empty last entry: "a\nb\n" gives
	/// {"a", "b", ""}.
	/// </summary>
	public void scoreCallback(string score){
		scores = score.Split('\n');
	}
	
	/// <summary>
	/// Lets the menu return to its on-screen position on the next Update.
	/// </summary>
	public void exitStat(){
		stat = false;
	}
	
	// Update is called once per frame
	public void Update () {
		if (loading){
			// Counts down only while loading; the value is not clamped and keeps falling below
			// zero.
			splashFade--;
		}
		
		ButtonBehavior bb = playbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		if(bb.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
			PlayerPrefsManager.setValue("FromMenu", 1);
			state.SetState(StateManager.ABILITY_SELECT);
			// Only this component is destroyed, and Unity defers that to the end of the frame. The
			// rest of this Update still runs, and OnDestroy then removes the created objects.
			MonoBehaviour.Destroy(this);
		}
		
		// On Android the back button is reported as Escape; Application.Quit has no effect inside
		// the editor.
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.Quit();
		}
		
		// Reads layer 0 of the menu Animator. ExpandIdle enables every child button, MenuIdle
		// enables only expand, and the Expand and Retract transitions disable all of them so taps
		// during the animation are ignored. Any other state name leaves the previous toggles as
		// they were.
		AnimatorStateInfo InfoState = ((Animator)menubutton.GetComponent(typeof(Animator))).GetCurrentAnimatorStateInfo(0);
		if (InfoState.IsName("Base Layer.ExpandIdle")){
			((ButtonBehavior)expandbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)leaderbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)objectivebutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)creditbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)statbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)musicbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)soundbutton.GetComponent("ButtonBehavior")).toggleActive(true);
		}else if(InfoState.IsName("Base Layer.MenuIdle")){
			((ButtonBehavior)expandbutton.GetComponent("ButtonBehavior")).toggleActive(true);
			((ButtonBehavior)leaderbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)objectivebutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)creditbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)statbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)musicbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)soundbutton.GetComponent("ButtonBehavior")).toggleActive(false);
		}else if(InfoState.IsName("Base Layer.Expand")){
			((ButtonBehavior)expandbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)leaderbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)objectivebutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)creditbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)statbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)musicbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)soundbutton.GetComponent("ButtonBehavior")).toggleActive(false);
		}else if(InfoState.IsName("Base Layer.Retract")){
			((ButtonBehavior)expandbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)leaderbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)objectivebutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)creditbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)statbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)musicbutton.GetComponent("ButtonBehavior")).toggleActive(false);
			((ButtonBehavior)soundbutton.GetComponent("ButtonBehavior")).toggleActive(false);
		}
		
		
		// Each push flips extended and fires the matching trigger. The expand icon swaps between
		// hide and menu sprites so it shows the next action.
		ButtonBehavior bbtn = expandbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		if(bbtn.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
			if(extended == 0){
				((Animator)menubutton.GetComponent(typeof(Animator))).SetTrigger("Expand");
				((SpriteRenderer) expandbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/HideMenu", typeof(Sprite)) as Sprite;
				extended = 1;
			}else if(extended == 1){
				((Animator)menubutton.GetComponent(typeof(Animator))).SetTrigger("Retract");
				((SpriteRenderer) expandbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/MenuButton", typeof(Sprite)) as Sprite;
				extended = 0;
			}
		}
		
		// These checks run only while the button's GameObject is active.
		if (leaderbutton.activeSelf){
			ButtonBehavior bblead = leaderbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bblead.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
				// Leaderboard and achievements are shown through GCManager without leaving the
				// menu, so this component is not destroyed.
				GCManager.showLeaderBoard();
			}
		}
		
		
		if(objectivebutton.activeSelf){
			ButtonBehavior bbobj = objectivebutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bbobj.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
				GCManager.showAchievements();
			}
		}
		
		if(creditbutton.activeSelf){
			ButtonBehavior bbcred = creditbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bbcred.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
				// Like the play button, leaving for another screen destroys this component, which
				// tears down the menu objects in OnDestroy.
				state.SetState(StateManager.INFO_SCREEN);
				MonoBehaviour.Destroy(this);
			}
		}
		
		if(statbutton.activeSelf){
			ButtonBehavior bbstat = statbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bbstat.getButtonState() == ButtonBehavior.BUTTON_PUSHED){ 
				state.SetState(StateManager.STAT_SCREEN);
				MonoBehaviour.Destroy(this);
			}
		}
		
		if(musicbutton.activeSelf){
			// The icon is refreshed every frame from the stored mute flag, which Convert.ToBoolean
			// turns true for any nonzero number, so a change made elsewhere still shows.
			if(Convert.ToBoolean(SoundControl.GetMute("music"))){
				((SpriteRenderer) musicbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/MusicOff", typeof(Sprite)) as Sprite;
			}else{
				((SpriteRenderer) musicbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/MusicOn", typeof(Sprite)) as Sprite;
			}
			ButtonBehavior bbmus = musicbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bbmus.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
				// The toggle's return value is taken as the new muted state and picks the icon at
				// once.
				if(SoundControl.ToggleMusicMute()){
					((SpriteRenderer) musicbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/MusicOff", typeof(Sprite)) as Sprite;
				}else{
					((SpriteRenderer) musicbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/MusicOn", typeof(Sprite)) as Sprite;
				}
			}
		}
		
		if(soundbutton.activeSelf){
			// Same pattern as the music button, using the sound mute flag and ToggleSoundMute.
			if(Convert.ToBoolean(SoundControl.GetMute("sound"))){
				((SpriteRenderer) soundbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/SoundOff", typeof(Sprite)) as Sprite;
			}else{
				((SpriteRenderer) soundbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/SoundOn", typeof(Sprite)) as Sprite;
			}
			ButtonBehavior bbmus = soundbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
			if(bbmus.getButtonState() == ButtonBehavior.BUTTON_PUSHED){
				if(SoundControl.ToggleSoundMute()){
					((SpriteRenderer) soundbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/SoundOff", typeof(Sprite)) as Sprite;
				}else{
					((SpriteRenderer) soundbutton.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Menu/SoundOn", typeof(Sprite)) as Sprite;
				}
			}
		}
		
		if(stat){
			// A viewport y of -1.0 lies one full screen height below the bottom edge, which hides
			// the menu without deactivating it.
			menubutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, -1.0f, 1.0f));
		} else {
			menubutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1.0f));
		}
	}
	
	/// <summary>
	/// Removes the objects Start instantiated. Children of menubutton, including expand, music and
	/// sound, go with it, and logo goes with logoparent.
	/// </summary>
	public void OnDestroy() {
		Destroy(playbutton);
		Destroy(menubutton);
		Destroy(leaderbutton);
		Destroy(objectivebutton);
		Destroy(creditbutton);
		Destroy(statbutton);
		Destroy(versiontext);
		
		Destroy (menubar);
		Destroy(logoparent);
	}
}
