/*
 * Builds a pause screen at run time and tears it down when the component is destroyed. Start
 * clones template objects from StateManager into a dark overlay, buttons, disabled-state icons and
 * text meshes showing three objectives, a score multiplier and a tip. Update polls each button's
 * ButtonBehavior every frame, showing the pressed sprite while held and acting on a push: resume
 * unpauses, retry restarts, and more toggles a second row of main-menu, sound and music buttons.
 * Each action ends with Destroy(this), and OnDestroy then removes the objects Start created.
 * Hidden objects are parked at viewport (2, 2), outside the camera's view, rather than
 * deactivated.
 */
using UnityEngine;

[System.Serializable]
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Full-screen dark sprite cloned in Start; its sorting order 5 sits under the buttons and
    /// texts at 6.
    /// </summary>
    public GameObject PauseOverlay;

    /// <summary>
    /// Each button group holds the spawned clone, its sprites (index 0 normal, 1 while held) and
    /// the ButtonBehavior read from the clone.
    /// </summary>
    public GameObject menubutton;
    public Sprite[] menusprites;
    public ButtonBehavior menubehavior;

    public GameObject morebutton;
    public Sprite[] moresprites;
    public ButtonBehavior morebehavior;

    public GameObject resumebutton;
    public Sprite[] resumesprites;
    public ButtonBehavior resumebehavior;

    /// <summary>
    /// The music and sound buttons have a single sprite, so Update never swaps their look; muting
    /// is shown by a disabled icon placed on top.
    /// </summary>
    public GameObject musicbutton;
    public Sprite musicsprite;
    public ButtonBehavior musicbehavior;

    public GameObject soundbutton;
    public Sprite soundsprite;
    public ButtonBehavior soundbehavior;

    /// <summary>
    /// Index 0 of disabledicons covers the sound button and index 1 the music button; they sit at
    /// sorting order 7 to draw over the buttons at 6.
    /// </summary>
    public Sprite disabled;
    public GameObject[] disabledicons;

	public GameObject retrybutton;
	public Sprite[] retrysprites;
	public ButtonBehavior retrybehavior;

    public StateManager statemanager;
    public SoundManager soundmanager;
	public GameScript gamescript;
	public AchievementManager Achievements;

    /// <summary>
    /// True while the second row of buttons is on screen; Update only polls that row's buttons
    /// while this is set.
    /// </summary>
    public bool more = false;
	/// <summary>
	/// Set in Start to the unlocked achievement count modulo 3, e.g. 7 unlocked gives 1.
	/// </summary>
	public int progress;

	public Font font;
    public GameObject[] achievetexts;
    public TextMesh[] achievemeshs;
    public GameObject multiplytext;
    public TextMesh multiplymesh;
    public GameObject objectivetext;
    public TextMesh objectivemesh;
    public GameObject xtext;
    public TextMesh xmesh;
    public GameObject tiptext;
    public TextMesh tipmesh;
    public Sprite[] bulletsprites;
    public GameObject[] bulletpoints;

    /// <summary>
    /// Width passed to WordWrap.ProcessString for the objective and tip texts.
    /// </summary>
    public int wrapSize = 25;

	// Use this for initialization
	public void Start ()
    {
        // The four managers are looked up on this same GameObject; a missing one gives null and
        // the first use of it below throws.
        statemanager = this.gameObject.GetComponent("StateManager") as StateManager;
        soundmanager = this.gameObject.GetComponent("SoundManager") as SoundManager;
		gamescript = this.gameObject.GetComponent ("GameScript") as GameScript;
		Achievements = this.gameObject.GetComponent ("AchievementManager") as AchievementManager;
		// Achievements must be assigned on the line above before this call.
		progress = Achievements.getAchievementsUnlocked ()%3;
        PauseOverlay = StateManager.overlayGO;
        // The field first holds the shared template and is then replaced by the clone, so the
        // changes below touch only the copy, not StateManager.overlayGO.
        PauseOverlay = Instantiate(PauseOverlay, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        PauseOverlay.GetComponent<SpriteRenderer>().sprite = Resources.Load("Backgrounds/Shop/RMTOverlay/DarkScreenOverlay", typeof(Sprite)) as Sprite;

        Color ctemp = PauseOverlay.GetComponent<SpriteRenderer>().color;
        // Forces full opacity on the clone whatever alpha the template carries.
        ctemp.a = 1;
        PauseOverlay.GetComponent<SpriteRenderer>().color = ctemp;

        statemanager.Scale(PauseOverlay, Camera.main.orthographicSize, Camera.main.orthographicSize);
        PauseOverlay.GetComponent<SpriteRenderer>().sortingOrder = 5;

		// More, retry and resume are cloned along one row at viewport y 0.325, at x 0.3, 0.5 and
		// 0.7 from left to right.
		moresprites = new Sprite[] { Resources.Load("Buttons/MoreButton1", typeof(Sprite)) as Sprite, Resources.Load("Buttons/MoreButton2", typeof(Sprite)) as Sprite };
        morebutton = StateManager.buttonGO;
        morebutton = Instantiate(morebutton, Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 0.325f, 1f)), Quaternion.identity) as GameObject;
        morebutton.GetComponent<SpriteRenderer>().sprite = moresprites[0];
        statemanager.Scale(morebutton, -1, Camera.main.orthographicSize * 0.1f);
        morebehavior = morebutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        morebehavior.GetComponent<SpriteRenderer>().sortingOrder = 6;
        // Removes the clone's Animator, leaving its sprite to be set only by this class.
        Destroy(morebutton.GetComponent<Animator>());

        retrysprites = new Sprite[] { Resources.Load("Buttons/RetryButton1", typeof(Sprite)) as Sprite, Resources.Load("Buttons/RetryButton2", typeof(Sprite)) as Sprite };
        retrybutton = StateManager.buttonGO;
        retrybutton = Instantiate(retrybutton, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.325f, 1f)), Quaternion.identity) as GameObject;
        retrybutton.GetComponent<SpriteRenderer>().sprite = retrysprites[0];
        statemanager.Scale(retrybutton, -1f, Camera.main.orthographicSize * 1f * .1f);
        retrybehavior = retrybutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        retrybehavior.GetComponent<SpriteRenderer>().sortingOrder = 6;
        Destroy(retrybutton.GetComponent<Animator>());

        resumesprites = new Sprite[] { Resources.Load("Buttons/PlayButton1", typeof(Sprite)) as Sprite, Resources.Load("Buttons/PlayButton2", typeof(Sprite)) as Sprite };
        resumebutton = StateManager.buttonGO;
        resumebutton = Instantiate(resumebutton, Camera.main.ViewportToWorldPoint(new Vector3(0.7f, 0.325f, 1f)), Quaternion.identity) as GameObject;
        resumebutton.GetComponent<SpriteRenderer>().sprite = resumesprites[0];
        statemanager.Scale(resumebutton, -1, Camera.main.orthographicSize * 0.1f);
        resumebehavior = resumebutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        resumebehavior.GetComponent<SpriteRenderer>().sortingOrder = 6;
        Destroy(resumebutton.GetComponent<Animator>());

        menusprites = new Sprite[] { Resources.Load("Buttons/MainMenuButton1", typeof(Sprite)) as Sprite, Resources.Load("Buttons/MainMenuButton2", typeof(Sprite)) as Sprite };
        menubutton = StateManager.buttonGO;
        // Menu, sound and music buttons start at viewport (2, 2), outside the view, until the more
        // button moves them into place.
        menubutton = Instantiate(menubutton, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject;
        menubutton.GetComponent<SpriteRenderer>().sprite = menusprites[0];
        statemanager.Scale(menubutton, -1, Camera.main.orthographicSize * 0.1f);
        menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        menubehavior.GetComponent<SpriteRenderer>().sortingOrder = 6;
        Destroy(menubutton.GetComponent<Animator>());

        soundsprite = Resources.Load("Buttons/EMenu/ExpandableMenuSFX", typeof(Sprite)) as Sprite;
        soundbutton = StateManager.buttonGO;
        soundbutton = Instantiate(soundbutton, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject;
        soundbutton.GetComponent<SpriteRenderer>().sprite = soundsprite;
        statemanager.Scale(soundbutton, -1, Camera.main.orthographicSize * 0.1f);
        // Sound and music set sortingOrder through renderer, the same component the other buttons
        // reach through GetComponent<SpriteRenderer>.
        soundbutton.renderer.sortingOrder = 6;
		Destroy (soundbutton.GetComponent<Animator> ());

        disabled = Resources.Load("Buttons/DisableIcon", typeof(Sprite)) as Sprite;
        // Two disabled icons cloned from the overlay template and kept off screen until a mute
        // state needs them.
        disabledicons = new GameObject[] { Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject, Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject };
        disabledicons[0].GetComponent<SpriteRenderer>().sprite = disabled;
        disabledicons[1].GetComponent<SpriteRenderer>().sprite = disabled;
        statemanager.Scale(disabledicons[0], -1, Camera.main.orthographicSize * 0.1f);
        statemanager.Scale(disabledicons[1], -1, Camera.main.orthographicSize * 0.1f);
        // Both icons move to the UI sorting layer; sortingOrder only ranks renderers within the
        // same layer.
        disabledicons[0].renderer.sortingLayerName = "UI";
        disabledicons[0].renderer.sortingOrder = 7;
        disabledicons[1].renderer.sortingLayerName = "UI";
        disabledicons[1].renderer.sortingOrder = 7;

        // The sound behavior is read here, while the button itself was created above the icon
        // setup.
        soundbehavior = soundbutton.GetComponent("ButtonBehavior") as ButtonBehavior;

        musicsprite = Resources.Load("Buttons/EMenu/ExpandableMenuMusic", typeof(Sprite)) as Sprite;
        musicbutton = StateManager.buttonGO;
        musicbutton = Instantiate(musicbutton, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject;
        musicbutton.GetComponent<SpriteRenderer>().sprite = musicsprite;
        statemanager.Scale(musicbutton, -1, Camera.main.orthographicSize * 0.1f);
        musicbutton.renderer.sortingOrder = 6;
		Destroy (musicbutton.GetComponent<Animator> ());

        musicbehavior = musicbutton.GetComponent("ButtonBehavior") as ButtonBehavior;

        font = Resources.Load ("Fonts/FantasticParty") as Font;

        // The same text template is stored three times and each slot is then replaced by its own
        // clone in the loop.
        achievetexts = new GameObject[] { StateManager.textGO, StateManager.textGO, StateManager.textGO };
        for (int i = 0; i < 3; i++)
        {
            // Rows step down by 0.078 of the viewport: y is 0.663, 0.585 and 0.507 for i = 0, 1
            // and 2.
            achievetexts[i] = Instantiate(achievetexts[i], Camera.main.ViewportToWorldPoint(new Vector3(0.21f, 0.663f - 0.078f * i, 1f)), Quaternion.identity) as GameObject;
            // A fontSize of 100 with this small scale gives sharp glyphs at a small on-screen
            // size.
            achievetexts[i].transform.localScale = new Vector3(0.05f, 0.05f, 1f);
        }
        achievemeshs = new TextMesh[] { achievetexts[0].GetComponent(typeof(TextMesh)) as TextMesh, achievetexts[1].GetComponent(typeof(TextMesh)) as TextMesh, achievetexts[2].GetComponent(typeof(TextMesh)) as TextMesh };
        for (int i = 0; i < 3; i++)
        {
            achievemeshs[i].lineSpacing = 0.5f;
            achievemeshs[i].font = font;
            achievemeshs[i].fontSize = 100;
            achievemeshs[i].renderer.sortingLayerName = "UI";
            achievemeshs[i].renderer.sortingOrder = 6;
            achievemeshs[i].anchor = TextAnchor.MiddleLeft;
            achievemeshs[i].alignment = TextAlignment.Left;
            achievemeshs[i].color = Color.white;

			// A completed objective keeps its white color at half alpha, so it reads dimmer than
			// open ones.
			if (gamescript.achievementmanager.complete [i]) {
				Color color = achievemeshs [i].color;
				color.a = 0.5f;
				achievemeshs [i].color = color;
			}
        }

		// Objective texts come from the achievement manager and are wrapped at wrapSize characters
		// per the WordWrap helper.
		achievemeshs [0].text = WordWrap.ProcessString(Achievements.getAchievement0String (), wrapSize);
		achievemeshs [1].text = WordWrap.ProcessString (Achievements.getAchievement1String (), wrapSize);
		achievemeshs [2].text = WordWrap.ProcessString (Achievements.getAchievement2String (), wrapSize);

        // Bullet i gets sprite i, so the rows use red, yellow and blue in that order.
        bulletsprites = new Sprite[] { Resources.Load("Dots/RedDot", typeof(Sprite)) as Sprite, Resources.Load("Dots/YellowDot", typeof(Sprite)) as Sprite, Resources.Load("Dots/BlueDot", typeof(Sprite)) as Sprite };
        bulletpoints = new GameObject[] { Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject, Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject, Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f)), Quaternion.identity) as GameObject };
        for (int i = 0; i < 3; i++)
        {
            bulletpoints[i].GetComponent<SpriteRenderer>().sprite = bulletsprites[i];
            // Bullets are scaled with the size given as the first argument and -1 for the second,
            // the reverse of the buttons.
            statemanager.Scale(bulletpoints[i], Camera.main.orthographicSize * 0.075f, -1);
            bulletpoints[i].GetComponent<SpriteRenderer>().sortingOrder = 6;
            // Bullets sit at x 0.16, left of the texts at 0.21, with y 0.65, 0.572 and 0.494 a
            // little under each text row's y.
            bulletpoints[i].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.16f, 0.65f - 0.078f * i, 1f));
        }

        multiplytext = StateManager.textGO;
        multiplytext = Instantiate(multiplytext, Camera.main.ViewportToWorldPoint(new Vector3(0.45f, 0.85f, 1f)), Quaternion.identity) as GameObject;
        multiplytext.transform.localScale = new Vector3(0.07f, 0.07f, 1f);
        multiplymesh = multiplytext.GetComponent(typeof(TextMesh)) as TextMesh;
        multiplymesh.font = font;
        multiplymesh.fontSize = 100;
        multiplymesh.renderer.sortingLayerName = "UI";
        multiplymesh.renderer.sortingOrder = 6;
        multiplymesh.anchor = TextAnchor.MiddleCenter;
        multiplymesh.alignment = TextAlignment.Center;
        multiplymesh.color = Color.white;
        multiplymesh.text = "SCORE MULTIPLIER";

        xtext = StateManager.textGO;
        xtext = Instantiate(xtext, Camera.main.ViewportToWorldPoint(new Vector3(0.875f, 0.85f, 1f)), Quaternion.identity) as GameObject;
        xmesh = xtext.GetComponent(typeof(TextMesh)) as TextMesh;
        xmesh.font = font;
        xmesh.fontSize = 100;
        xmesh.renderer.sortingLayerName = "UI";
        xmesh.renderer.sortingOrder = 6;
        xmesh.anchor = TextAnchor.MiddleCenter;
        xmesh.alignment = TextAlignment.Left;
        xmesh.color = new Color(0.9f, 0.4f, 0f);
        xtext.transform.localScale = new Vector3(0.09f, 0.09f, 1f);
        // Shows one more than the unlocked count, e.g. 2 unlocked gives "x3".
        xmesh.text = "x" + (Achievements.getAchievementsUnlocked() + 1);

        objectivetext = StateManager.textGO;
        objectivetext = Instantiate(objectivetext, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.75f, 1f)), Quaternion.identity) as GameObject;
        objectivetext.transform.localScale = new Vector3(0.06f, 0.06f, 1f);
        objectivemesh = objectivetext.GetComponent(typeof(TextMesh)) as TextMesh;
        objectivemesh.font = font;
        objectivemesh.fontSize = 100;
        objectivemesh.renderer.sortingLayerName = "UI";
        objectivemesh.renderer.sortingOrder = 6;
        objectivemesh.anchor = TextAnchor.MiddleCenter;
        objectivemesh.alignment = TextAlignment.Center;
        objectivemesh.color = Color.white;
        objectivemesh.text = "Objectives:";

        tiptext = StateManager.textGO;
        tiptext = Instantiate(tiptext, Camera.main.ViewportToWorldPoint(new Vector3(0.05f, 0.075f, 1f)), Quaternion.identity) as GameObject;
        tipmesh = tiptext.GetComponent(typeof(TextMesh)) as TextMesh;
        tipmesh.lineSpacing = 0.5f;
        tipmesh.font = font;
        tipmesh.fontSize = 100;
        tipmesh.renderer.sortingLayerName = "UI";
        tipmesh.renderer.sortingOrder = 6;
        tipmesh.anchor = TextAnchor.MiddleLeft;
        tipmesh.alignment = TextAlignment.Left;
        tipmesh.color = new Color(0.9f, 0.4f, 0f);
        tiptext.transform.localScale = new Vector3(0.06f, 0.06f, 1f);
        // The tip line is prefixed with "Tip: " before wrapping and placed near the bottom-left
        // corner.
        tipmesh.text = WordWrap.ProcessString("Tip: " + TipScript.GetTip(), wrapSize);

        // Ensures the second button row begins hidden, matching the off-screen positions set
        // above.
        more = false;
	}
	
	// Update is called once per frame
	public void Update ()
    {
		// Line spacing, anchor and alignment of the objective and tip meshes are reapplied every
		// frame, so any change made elsewhere is overwritten here.
		for (int i = 0; i < 3; i++)
		{
			achievemeshs[i].lineSpacing = 0.5f;
			achievemeshs[i].anchor = TextAnchor.MiddleLeft;
			achievemeshs[i].alignment = TextAlignment.Left;
		}

		tipmesh.lineSpacing = 0.5f;
		tipmesh.anchor = TextAnchor.MiddleLeft;
		tipmesh.alignment = TextAlignment.Left;

        // Held shows the pressed sprite; any other state restores the normal one, and only a push
        // triggers the action.
        int state = resumebehavior.getButtonState();
        if (state == ButtonBehavior.BUTTON_HELD)
            resumebutton.GetComponent<SpriteRenderer>().sprite = resumesprites[1];
        else
        {
            resumebutton.GetComponent<SpriteRenderer>().sprite = resumesprites[0];
            if (state == ButtonBehavior.BUTTON_PUSHED)
            {
                gamescript.Pause(false);
                // Destroy is deferred to the end of the frame, so the retry and more checks below
                // still run in this same Update call.
                Destroy(this);
            }
        }

		state = retrybehavior.getButtonState();
		if (state == ButtonBehavior.BUTTON_HELD)
			retrybutton.GetComponent<SpriteRenderer>().sprite = retrysprites[1];
		else
		{
			retrybutton.GetComponent<SpriteRenderer>().sprite = retrysprites[0];
			if (state == ButtonBehavior.BUTTON_PUSHED)
			{
				// Restart is handed to GameScript; this menu then removes itself and its objects
				// through OnDestroy.
				gamescript.Restart();
				Destroy(this);
			}
		}

        state = morebehavior.getButtonState();
        if (state == ButtonBehavior.BUTTON_HELD)
            morebutton.GetComponent<SpriteRenderer>().sprite = moresprites[1];
        else
        {
            morebutton.GetComponent<SpriteRenderer>().sprite = moresprites[0];
            if (state == ButtonBehavior.BUTTON_PUSHED)
            {
                // Each push flips the second row between on screen and off screen.
                more = !more; //toggle
                if (more)
                {
                    // The second row sits at viewport y 0.2, under the first row, with sound at x
                    // 0.3, music at 0.5 and menu at 0.7.
                    menubutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.7f, 0.2f, 1f));
                    musicbutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.2f, 1f));
                    soundbutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.3f, 0.2f, 1f));
                    // The mute state read from SoundManager is converted to bool; true puts
                    // disabled icon 1 on the music button, otherwise it is parked off screen.
                    if (System.Convert.ToBoolean(soundmanager.GetMute("music")))
                        disabledicons[1].transform.position = musicbutton.transform.position;
                    else
                        disabledicons[1].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                    // The same check for sound places disabled icon 0 on the sound button.
                    if (System.Convert.ToBoolean(soundmanager.GetMute("sound")))
                        disabledicons[0].transform.position = soundbutton.transform.position;
                    else
                        disabledicons[0].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                }
                else
                {
                    // Hiding moves the three buttons and both icons back to viewport (2, 2),
                    // outside the camera view.
                    menubutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                    musicbutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                    soundbutton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                    disabledicons[1].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                    disabledicons[0].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
                }
            }
        }

        // The second-row buttons are only polled while shown, so pushes registered while hidden
        // are not acted on.
        if (more)
        {
            state = menubehavior.getButtonState();
            if (state == ButtonBehavior.BUTTON_HELD)
                menubutton.GetComponent<SpriteRenderer>().sprite = menusprites[1];
            else
            {
                menubutton.GetComponent<SpriteRenderer>().sprite = menusprites[0];
                if (state == ButtonBehavior.BUTTON_PUSHED)
                {
					// Leaving for the main menu first reports a game-over event with the current
					// score, cast to int, and the combo manager's elapsed value.
					Achievements.handleEvent (AchievementManager.EVENT_GAME_OVER, (int)gamescript.scoremanager.GetScore (), gamescript.combomanager.getElapsed());
					// The state change is requested before Destroy(this), which removes the pause
					// objects at the end of the frame.
					statemanager.SetState(StateManager.MAIN_MENU);
                    Destroy(this);
                }
            }

            // Only a push is checked here; the toggle's bool result decides whether disabled icon
            // 0 covers the sound button or goes off screen.
            state = soundbehavior.getButtonState();
            if (state == ButtonBehavior.BUTTON_PUSHED)
                if (soundmanager.ToggleSoundMute())
                    disabledicons[0].transform.position = soundbutton.transform.position;
                else
                    disabledicons[0].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
            // Music follows the same pattern with ToggleMusicMute and disabled icon 1.
            state = musicbehavior.getButtonState();
            if (state == ButtonBehavior.BUTTON_PUSHED)
                if (soundmanager.ToggleMusicMute())
                    disabledicons[1].transform.position = musicbutton.transform.position;
                else
                    disabledicons[1].transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2f, 2f, 1f));
        }
	}

    /// <summary>
    /// Runs when this component or its GameObject is destroyed, including the Destroy(this) calls
    /// in Update, and removes every object Start instantiated.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(morebutton);
        Destroy(resumebutton);
		Destroy(retrybutton);
        Destroy(menubutton);
        Destroy(PauseOverlay);
        Destroy(xtext);
        Destroy(tiptext);

        // Both arrays hold three clones, so one loop clears the objective texts and their bullets.
        for (int i = 0; i < 3; i++)
        {
            Destroy(achievetexts[i]);
            Destroy(bulletpoints[i]);
        }

        Destroy(multiplytext);
        Destroy(objectivetext);

        // The sound and music buttons and both disabled icons are destroyed whether or not the
        // second row was shown.
        Destroy(soundbutton);
        Destroy(musicbutton);
        Destroy(disabledicons[0]);
        Destroy(disabledicons[1]);
    }
}
