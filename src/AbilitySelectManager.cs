/*
 * Runs an ability-select screen: it picks one of five abilities, buys upgrades for it with
 * currency, and then goes to the game, the main menu or the upgrades screen. Start loads the
 * sprites and creates every UI object from the StateManager prefabs, reading the active ability
 * name and the packed level digits through PlayerPrefsManager. Update polls each ButtonBehavior
 * every frame and records the chosen ability in powerchanged. It saves owned choices, buys the
 * next level through InventoryManager, and refreshes the stars, rank text, upgrade button and
 * highlight to match. Each way out destroys this component, and OnDestroy then removes the objects
 * Start created.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AbilitySelectManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from the StateManager component on this same GameObject, and used for layout
    /// scaling and screen changes.
    /// </summary>
    public StateManager statemanager;
    public SoundManager SoundControl;
    public GameObject CurrencyBox;
    public GameObject activeabilitytext;

    /// <summary>
    /// The five ability buttons sit in the same order as the names in index, so button n is ability
    /// n-1.
    /// </summary>
    public GameObject abilitybutton1;
    public GameObject abilitybutton2;
    public GameObject abilitybutton3;
    public GameObject abilitybutton4;
    public GameObject abilitybutton5;
    public GameObject backbutton;
    public GameObject forwardbutton;
    public ArrayList selectionbuttons = new ArrayList();
    public GameObject description;
    public GameObject nextrank;
    public GameObject upgradebutton;
    /// <summary>
    /// Three star objects. In Start and Update, the first getPowerupLevel of them show the lit
    /// sprite.
    /// </summary>
    public GameObject[] rankstars;
    public GameObject starttext;

    public int NUM_ABILITIES = 3;
    public Sprite[] abilitysprites;
    public Sprite selectpowertext;
    public Sprite backsprite;
    public Sprite[] forwardsprites;
    public ArrayList selectionsprites = new ArrayList();
    public Sprite[] textsprites;
    public Sprite[] abilitydescriptions;
    public Sprite[] nextranks;
    public Sprite[] upgradesprites;
    public Sprite[] ranksprites;
    public Sprite startsprite;

    public ButtonBehavior abilitybehavior1;
    public ButtonBehavior abilitybehavior2;
    public ButtonBehavior abilitybehavior3;
    public ButtonBehavior abilitybehavior4;
    public ButtonBehavior abilitybehavior5;
    public ButtonBehavior backbehavior;
    public ButtonBehavior forwardbehavior;
    public ButtonBehavior upgradebehavior; // upgrade ability button

    public Font font;
    public GameObject currencytext;
    public TextMesh currencymesh;

    public Color[] abilitycolor = new Color[] { Color.red, Color.yellow, Color.blue, Color.gray, Color.magenta };
    /// <summary>
    /// Names as stored under ActivePowerup. Position i here is also the sprite index in textsprites
    /// and abilitysprites, powerchanged minus one, and the digit position in getPowerupLevel.
    /// </summary>
    public string[] index = new string[] { "Bomb", "Heal", "Chill", "Shield", "Morph" };

    /// <summary>
    /// Taken from the first ability button after scaling. selectedscale is that size times 1.1, so
    /// the highlighted button is drawn 10% larger.
    /// </summary>
    public Vector3 unselectedscale;
    public Vector3 selectedscale;

    // Guide Variables
    public GameObject guide;

    // Powerup Variables
    public int powerchanged;
    /// <summary>
    /// Set in the same Update call as a successful purchase, and cleared once the star effect has
    /// spawned.
    /// </summary>
    public bool upgraded = false;

    /// <summary>
    /// The currency value last written to currencymesh. Update rewrites the text only when the
    /// stored value differs from it.
    /// </summary>
    public int oldcurrency;

    public GameObject powerstab;
    public GameObject upgradestab;
    public ButtonBehavior upgradestabbehavior;
    public GameObject pickupstar;

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        GameObject button = StateManager.buttonGO;
        GameObject overlay = StateManager.overlayGO;

        // Seeds the last shown currency, so the first Update only rewrites the text if the value
        // changed after Start.
        oldcurrency = (int) PlayerPrefsManager.getValue("Currency");
        statemanager = (StateManager)gameObject.GetComponent("StateManager");
        SoundControl = Camera.main.GetComponent("SoundManager") as SoundManager;

        // The sixth entry, the locked icon, is loaded here, but only the first five are given to
        // buttons.
        abilitysprites = new Sprite[] {
            Resources.Load("Ability/ASIcons/BombIcon",			typeof(Sprite)) as Sprite,
            Resources.Load("Ability/ASIcons/HealIcon", 			typeof(Sprite)) as Sprite,
            Resources.Load("Ability/ASIcons/ChillIcon", 		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/ASIcons/ShieldIcon", 		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/ASIcons/MorphIcon",			typeof(Sprite)) as Sprite,
            Resources.Load("Ability/ASIcons/LockedIcon", 		typeof(Sprite)) as Sprite
        };

        textsprites = new Sprite[] {
            Resources.Load("Ability/TextSprites/BombText",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/TextSprites/HealText",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/TextSprites/ChillText",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/TextSprites/ShieldText",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/TextSprites/MorphText",		typeof(Sprite)) as Sprite
        };

        // The first five entries follow the index order. Entries 5 to 7 are the second-tier texts
        // for Chill, Shield and Morph, reached as ability index + 3.
        abilitydescriptions = new Sprite[] {
            Resources.Load("Ability/Descriptions/BombDescription",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/HealDescription",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/ChillDescription",		typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/ShieldDescription",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/MorphDescription",	typeof(Sprite)) as Sprite,

            Resources.Load("Ability/Descriptions/ChillDescription2",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/ShieldDescription2",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/Descriptions/MorphDescription2",	typeof(Sprite)) as Sprite
        };

        // Index 0 is NextRankTextC, index 1 is B and index 2 is A. Which one shows depends on the
        // level and the ability, as decided below.
        nextranks = new Sprite[] {
            Resources.Load("Ability/NextRanks/NextRankTextC",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/NextRanks/NextRankTextB",	typeof(Sprite)) as Sprite,
            Resources.Load("Ability/NextRanks/NextRankTextA",	typeof(Sprite)) as Sprite
        };

        // The upgrade button sprite is picked by current level: level 0 shows the first cost,
        // level 1 the second, level 2 the third.
        upgradesprites = new Sprite[] {
            Resources.Load("Backgrounds/Shop/1000Currency",	typeof(Sprite)) as Sprite,
            Resources.Load("Backgrounds/Shop/3000Currency",	typeof(Sprite)) as Sprite,
            Resources.Load("Backgrounds/Shop/9000Currency",	typeof(Sprite)) as Sprite
        };

        ranksprites = new Sprite[] {
            Resources.Load("Backgrounds/Shop/StarOff",	typeof(Sprite)) as Sprite,
            Resources.Load("Backgrounds/Shop/StarOn",	typeof(Sprite)) as Sprite
        };

        selectpowertext = Resources.Load("Backgrounds/AbilitySelect/SelectPowerText", typeof(Sprite)) as Sprite;
        backsprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;

        forwardsprites = new Sprite[] {
            Resources.Load("Buttons/PlayButton1",typeof(Sprite)) as Sprite,
            Resources.Load("Buttons/PlayButton2",typeof(Sprite)) as Sprite
        };

        startsprite = (Sprite)Resources.Load("Buttons/StartText", typeof(Sprite));

        // ActiveIndex is scanned again at every use in Start. Each call reads ActivePowerup
        // afresh, so all uses agree as long as nothing writes it during Start.
        activeabilitytext = Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .8f, 1)), Quaternion.identity) as GameObject;
        activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[ActiveIndex()];
        statemanager.Scale(activeabilitytext, Camera.main.orthographicSize * .4f, -1);
        activeabilitytext.GetComponent<SpriteRenderer>().sortingOrder = 2;

        description = (GameObject)Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .725f, 1)), Quaternion.identity);
        description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[ActiveIndex()];
        description.renderer.sortingLayerName = "UI";
        description.renderer.sortingOrder = 2;
        statemanager.Scale(description, Camera.main.orthographicSize * .75f, Camera.main.orthographicSize * .075f);



        // At level 2 or above, Chill, Shield and Morph swap to their second description. For
        // example, Shield is index 3, so it uses abilitydescriptions[6], ShieldDescription2.
        if (getPowerupLevel(ActiveIndex()) >= 2 && ActiveIndex() >= 2)
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[ActiveIndex() + 3];

        // The powers tab is a plain overlay, while the upgrades tab below is made from the button
        // prefab so it can be pushed. Update watches it through upgradestabbehavior.
        powerstab = Instantiate(overlay, Camera.main.ViewportToWorldPoint(new Vector3(.3f, .9f, 1)), Quaternion.identity) as GameObject;
        powerstab.GetComponent<SpriteRenderer>().sprite = Resources.Load("Backgrounds/Shop/PowersText", typeof(Sprite)) as Sprite;
        statemanager.Scale(powerstab, Camera.main.orthographicSize * .7f, -1);
        powerstab.GetComponent<SpriteRenderer>().sortingOrder = 3;

        upgradestab = Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(.7f, .9f, 1)), Quaternion.identity) as GameObject;
        upgradestab.GetComponent<SpriteRenderer>().sprite = Resources.Load("Backgrounds/Shop/ShopButton", typeof(Sprite)) as Sprite;
        upgradestabbehavior = upgradestab.GetComponent("ButtonBehavior") as ButtonBehavior;
        upgradestab.GetComponent<SpriteRenderer>().sortingOrder = 3;
        // The upgrades tab is drawn at 60% opacity. SpriteRenderer.color returns a copy, so the
        // alpha is changed on the copy and then assigned back.
        Color oldcolor = upgradestab.GetComponent<SpriteRenderer>().color;
        oldcolor.a = .6f;
        upgradestab.GetComponent<SpriteRenderer>().color = oldcolor;

        nextrank = (GameObject)Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .685f, 1)), Quaternion.identity);
        // Rank text rule: at level 2 show A. At level 1, Bomb, Heal and Shield show C, while Chill
        // and Morph show B. Otherwise the object moves to viewport (2,2), outside the 0 to 1
        // visible range, so it is hidden. Update repeats this rule with one-based numbers.
        if (getPowerupLevel(ActiveIndex()) == 2)
        {
            nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[2];
            nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .685f, 1));
        }
        else if (getPowerupLevel(ActiveIndex()) == 1)
        {
            if (ActiveIndex() < 2 || ActiveIndex() == 3)
                nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[0];
            else
                nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[1];
            nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .685f, 1));
        }
        else
        {
            nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[0];
            nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
        }
        nextrank.renderer.sortingLayerName = "UI";
        nextrank.renderer.sortingOrder = 2;
        statemanager.Scale(nextrank, Camera.main.orthographicSize * .75f, Camera.main.orthographicSize * .075f);

        rankstars = new GameObject[] {
            Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.4f, .635f, 1)), Quaternion.identity) as GameObject,
            Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .635f, 1)), Quaternion.identity) as GameObject,
            Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.6f, .635f, 1)), Quaternion.identity) as GameObject
        };

        // For example, at level 2 stars 0 and 1 get the lit sprite and star 2 gets the unlit one.
        for (int i = 0; i < 3; ++i)
        {
            statemanager.Scale(rankstars[i], -1, Camera.main.orthographicSize * .05f);
            rankstars[i].renderer.sortingLayerName = "UI";
            rankstars[i].renderer.sortingOrder = 2;
            if (getPowerupLevel(ActiveIndex()) > i)
                rankstars[i].GetComponent<SpriteRenderer>().sprite = ranksprites[1];
            else
                rankstars[i].GetComponent<SpriteRenderer>().sprite = ranksprites[0];
        }

        // Three buttons go in a top row at viewport height .41 and two in a lower row at .285,
        // centred between them.
        GameObject abilitybutton = StateManager.buttonGO;
        abilitybutton1 = Instantiate(abilitybutton, Camera.main.ViewportToWorldPoint(new Vector3(.22f, .41f, 1)), Quaternion.identity) as GameObject;
        abilitybehavior1 = abilitybutton1.GetComponent("ButtonBehavior") as ButtonBehavior;
        abilitybutton1.GetComponent<SpriteRenderer>().sortingOrder = 3;

        abilitybutton2 = Instantiate(abilitybutton, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .41f, 1)), Quaternion.identity) as GameObject;
        abilitybehavior2 = abilitybutton2.GetComponent("ButtonBehavior") as ButtonBehavior;
        abilitybutton2.GetComponent<SpriteRenderer>().sortingOrder = 3;

        abilitybutton3 = Instantiate(abilitybutton, Camera.main.ViewportToWorldPoint(new Vector3(.78f, .41f, 1)), Quaternion.identity) as GameObject;
        abilitybehavior3 = abilitybutton3.GetComponent("ButtonBehavior") as ButtonBehavior;
        abilitybutton3.GetComponent<SpriteRenderer>().sortingOrder = 3;

        abilitybutton4 = Instantiate(abilitybutton, Camera.main.ViewportToWorldPoint(new Vector3(.36f, .285f, 1)), Quaternion.identity) as GameObject;
        abilitybehavior4 = abilitybutton4.GetComponent("ButtonBehavior") as ButtonBehavior;
        abilitybutton4.GetComponent<SpriteRenderer>().sortingOrder = 3;

        abilitybutton5 = Instantiate(abilitybutton, Camera.main.ViewportToWorldPoint(new Vector3(.64f, .285f, 1)), Quaternion.identity) as GameObject;
        abilitybehavior5 = abilitybutton5.GetComponent("ButtonBehavior") as ButtonBehavior;
        abilitybutton5.GetComponent<SpriteRenderer>().sortingOrder = 3;

        // Ability icons
        abilitybutton1.GetComponent<SpriteRenderer>().sprite = abilitysprites[0];
        abilitybutton2.GetComponent<SpriteRenderer>().sprite = abilitysprites[1];
        abilitybutton3.GetComponent<SpriteRenderer>().sprite = abilitysprites[2];
        abilitybutton4.GetComponent<SpriteRenderer>().sprite = abilitysprites[3];
        abilitybutton5.GetComponent<SpriteRenderer>().sprite = abilitysprites[4];

        // Animation Components
        ((Animator)abilitybutton1.GetComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/ABPulse", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        ((Animator)abilitybutton2.GetComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/ABPulse", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        ((Animator)abilitybutton3.GetComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/ABPulse", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        ((Animator)abilitybutton4.GetComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/ABPulse", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        ((Animator)abilitybutton5.GetComponent(typeof(Animator))).runtimeAnimatorController = Resources.Load("Animations/ABPulse", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        ((Animator)abilitybutton1.GetComponent(typeof(Animator))).enabled = false;
        ((Animator)abilitybutton2.GetComponent(typeof(Animator))).enabled = false;
        ((Animator)abilitybutton3.GetComponent(typeof(Animator))).enabled = false;
        ((Animator)abilitybutton4.GetComponent(typeof(Animator))).enabled = false;
        ((Animator)abilitybutton5.GetComponent(typeof(Animator))).enabled = false;

        float scalefactor = .13f;
        statemanager.Scale(abilitybutton1, -1, Camera.main.orthographicSize * scalefactor);
        statemanager.Scale(abilitybutton2, -1, Camera.main.orthographicSize * scalefactor);
        statemanager.Scale(abilitybutton3, -1, Camera.main.orthographicSize * scalefactor);
        statemanager.Scale(abilitybutton4, -1, Camera.main.orthographicSize * scalefactor);
        statemanager.Scale(abilitybutton5, -1, Camera.main.orthographicSize * scalefactor);

        // Both scales are captured after Scale has sized button 1, so selected and unselected
        // sizes come from the scaled size rather than the prefab's.
        unselectedscale = abilitybutton1.transform.localScale;
        selectedscale = abilitybutton1.transform.localScale * 1.1f;
        // If ActiveIndex is -1, no branch matches and no button starts highlighted.
        if (ActiveIndex() == 0)
        {
            abilitybutton1.transform.localScale = selectedscale;
            ((Animator)abilitybutton1.GetComponent(typeof(Animator))).enabled = true;
        }
        else if (ActiveIndex() == 1)
        {
            abilitybutton2.transform.localScale = selectedscale;
            ((Animator)abilitybutton2.GetComponent(typeof(Animator))).enabled = true;
        }
        else if (ActiveIndex() == 2)
        {
            abilitybutton3.transform.localScale = selectedscale;
            ((Animator)abilitybutton3.GetComponent(typeof(Animator))).enabled = true;
        }
        else if (ActiveIndex() == 3)
        {
            abilitybutton4.transform.localScale = selectedscale;
            ((Animator)abilitybutton4.GetComponent(typeof(Animator))).enabled = true;
        }
        else if (ActiveIndex() == 4)
        {
            abilitybutton5.transform.localScale = selectedscale;
            ((Animator)abilitybutton5.GetComponent(typeof(Animator))).enabled = true;
        }

        // Back button
        backbutton = StateManager.buttonGO;
        // Viewport (0,1) is the top-left corner of the screen.
        backbutton = Instantiate(backbutton, Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1)), Quaternion.identity) as GameObject;
        backbutton.GetComponent<SpriteRenderer>().sprite = backsprite;
        statemanager.Scale(backbutton, -1, Camera.main.orthographicSize * .07f);
        backbehavior = backbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        backbutton.GetComponent<SpriteRenderer>().sortingOrder = 3;

        CurrencyBox = StateManager.overlayGO;
        // The currency box and its text sit at the top right. The text is anchored UpperRight, so
        // longer numbers grow to the left from (.96, .99).
        CurrencyBox = Instantiate(CurrencyBox, Camera.main.ViewportToWorldPoint(new Vector3(.975f, .99f, 1)), Quaternion.identity) as GameObject;
        CurrencyBox.GetComponent<SpriteRenderer>().sprite = Resources.Load("Backgrounds/Shop/Currency", typeof(Sprite)) as Sprite;
        statemanager.Scale(CurrencyBox, Camera.main.orthographicSize * .25f, -1);
        CurrencyBox.GetComponent<SpriteRenderer>().sortingOrder = 7;
        font = (Font)Resources.Load("Fonts/FantasticParty");

        currencytext = StateManager.textGO;
        currencytext = (GameObject)Instantiate(currencytext, Camera.main.ViewportToWorldPoint(new Vector3(.96f, .99f, 1)), Quaternion.identity);
        currencytext.transform.localScale = new Vector3(.04f, .04f, 1);
        currencymesh = (TextMesh)currencytext.GetComponent(typeof(TextMesh));
        currencymesh.font = font;
        currencymesh.fontSize = 100;
        currencymesh.GetComponent<Renderer>().sortingLayerName = "UI";
        currencymesh.GetComponent<Renderer>().sortingOrder = 10;
        currencymesh.anchor = TextAnchor.UpperRight;
        currencymesh.alignment = TextAlignment.Right;
        currencymesh.color = Color.white;
        currencymesh.text = PlayerPrefsManager.getValue("Currency") + "";

        // Upgrade button
        upgradebutton = StateManager.buttonGO;
        // Created off-screen at viewport (2,2). The chain below then moves it on-screen for levels
        // 0 to 2 and leaves it hidden otherwise.
        upgradebutton = (GameObject)Instantiate(upgradebutton, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity);
        // The level is capped at 2 for the index. For example, level 3 would use upgradesprites[2]
        // instead of reading past the array.
        upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[getPowerupLevel(ActiveIndex()) <= 2 ? getPowerupLevel(ActiveIndex()) : 2];
        statemanager.Scale(upgradebutton, Camera.main.orthographicSize * .275f, Camera.main.orthographicSize * .065f);
        upgradebehavior = upgradebutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        if (getPowerupLevel(ActiveIndex()) == 2)
        {
            upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[2];
            upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
        }
        else if (getPowerupLevel(ActiveIndex()) == 1)
        {
            upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[1];
            upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
        }
        else if (getPowerupLevel(ActiveIndex()) == 0)
        {
            upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[0];
            upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
        }
        else
            upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
        upgradebutton.GetComponent<SpriteRenderer>().sortingOrder = 3;

        forwardbutton = StateManager.buttonGO;
        forwardbutton = (GameObject)Instantiate(forwardbutton, Camera.main.ViewportToWorldPoint(new Vector3(.85f, .125f, 1)), Quaternion.identity);
        forwardbutton.GetComponent<SpriteRenderer>().sprite = forwardsprites[0];
        statemanager.Scale(forwardbutton, -1, Camera.main.orthographicSize * .125f);
        forwardbehavior = forwardbutton.GetComponent("ButtonBehavior") as ButtonBehavior;
        forwardbutton.GetComponent<SpriteRenderer>().sortingOrder = 3;

        // The start label sits just below the forward button, at the same horizontal position .85.
        starttext = (GameObject)Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(.85f, .05f, 1)), Quaternion.identity);
        starttext.GetComponent<SpriteRenderer>().sprite = startsprite;
        statemanager.Scale(starttext, Camera.main.orthographicSize * .2f, Camera.main.orthographicSize * .05f);
        starttext.renderer.sortingLayerName = "UI";
        starttext.renderer.sortingOrder = 2;

        // Converts the zero-based active index into the one-based powerchanged. An ActiveIndex of
        // -1 gives 0, which keeps Update's refresh block off until an ability button is pushed.
        powerchanged = ActiveIndex() + 1;
        upgraded = false;

        // Update can run before this coroutine resumes, so everything it reads is made before the
        // waits.
        yield return new WaitForEndOfFrame();
        // This runs two end-of-frame waits after everything above. It runs once, since Start does
        // not run again.
        yield return new WaitForEndOfFrame();

        // Each side of the back button's collider becomes 5% larger, so its touch area grows
        // beyond the size it had when created.
        backbutton.GetComponent<BoxCollider2D>().size = backbutton.GetComponent<BoxCollider2D>().size * 1.05f;
    }

    /*
     * Function: ActiveIndex
     * -------------------
     * Determins and returns the index of the currently active ability
     */
    public virtual int ActiveIndex()
    {
        for (int i = 0; i < index.Length; ++i)
        {
            // object.Equals compares by value, so a stored string "Heal" matches index[1] even
            // when it is a different string instance.
            if (object.Equals(index[i], PlayerPrefsManager.getValue("ActivePowerup")))
            {
                return i;
            }
        }

        return -1;
    }

    /*
     * Function: getPowerupLevel
     * -------------------
     * Returns the level that the user has obtained for the powerup with corresponding index
     */
    public virtual int getPowerupLevel(int index)
    {
        int level = (int)PlayerPrefsManager.getValue("ActivePowerupLevelFull");
        // Mathf.Pow returns a float, so this is float division truncated by the cast. For example,
        // with a stored 21300 and index 2, 21300 / 100 gives 213.
        level = (int)(level / Mathf.Pow(10, 5 - index - 1));
        // Keeps the units digit only. Continuing the example, 213 % 10 = 3, so Chill is at level
        // 3; index 0 gives 21300 / 10000 = 2.
        level %= 10;
        return level;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // The stored value stays boxed. object.Equals against the boxed int matches only when curr
        // is an int of the same value, and the text is rebuilt only then.
        object curr = PlayerPrefsManager.getValue("Currency");
        if (!object.Equals(curr, oldcurrency))
        {
            currencymesh.text = curr + "";
            oldcurrency = (int)curr;
        }

        int buttonstate = abilitybehavior1.getButtonState();
        // Pushing an ability only previews it: it sets the description, title, sound and
        // powerchanged. Whether it becomes the saved active ability is decided in the refresh
        // block below.
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[0];
            activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[0];
            SoundControl.PlaySound("AbilityPreviews", "Bomb");
            powerchanged = 1;
        }
        buttonstate = abilitybehavior2.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[1];
            activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[1];
            SoundControl.PlaySound("AbilityPreviews", "Heal");
            powerchanged = 2;
        }
        buttonstate = abilitybehavior3.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[2];
            activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[2];
            SoundControl.PlaySound("AbilityPreviews", "Chill");
            powerchanged = 3;
        }
        buttonstate = abilitybehavior4.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[3];
            activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[3];
            SoundControl.PlaySound("AbilityPreviews", "Shield");
            powerchanged = 4;
        }
        buttonstate = abilitybehavior5.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[4];
            activeabilitytext.GetComponent<SpriteRenderer>().sprite = textsprites[4];
            SoundControl.PlaySound("AbilityPreviews", "Morph");
            powerchanged = 5;
        }
        buttonstate = upgradestabbehavior.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            // Unity carries out Destroy at the end of the frame, so the rest of this Update still
            // runs. The new UpgradesScript takes over on this same GameObject, and OnDestroy
            // removes this screen's objects.
            Destroy(this);
            gameObject.AddComponent("UpgradesScript");
        }
        buttonstate = upgradebehavior.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            // Asks about the next level of the ability on show. For example, Heal at level 1
            // (powerchanged 2) checks and buys level 2.
            if (InventoryManager.CanAffordPowerup(getPowerupLevel(powerchanged - 1) + 1))
            {
                // The chosen ability is saved as ActivePowerup before PurchasePowerupLevel runs,
                // so the stored name and the purchase refer to the same ability.
                if (powerchanged == 1)
                    PlayerPrefsManager.setValue("ActivePowerup", "Bomb");
                else if (powerchanged == 2)
                    PlayerPrefsManager.setValue("ActivePowerup", "Heal");
                else if (powerchanged == 3)
                    PlayerPrefsManager.setValue("ActivePowerup", "Chill");
                else if (powerchanged == 4)
                    PlayerPrefsManager.setValue("ActivePowerup", "Shield");
                else if (powerchanged == 5)
                    PlayerPrefsManager.setValue("ActivePowerup", "Morph");
                InventoryManager.PurchasePowerupLevel(getPowerupLevel(powerchanged - 1) + 1);
                upgraded = true;
            }
            // The currency text is refreshed after every push, even when the purchase could not be
            // afforded.
            currencymesh.text = PlayerPrefsManager.getValue("Currency") + "";
        }
        buttonstate = backbehavior.getButtonState();
        if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
        {
            // The state change comes before Destroy. Like the forward button, this relies on
            // OnDestroy to remove the screen's objects.
            statemanager.SetState(StateManager.MAIN_MENU);
            Destroy(this);
        }
        buttonstate = forwardbehavior.getButtonState();
        // While held, the forward button shows its pressed sprite. It returns to the normal sprite
        // on any other state, and a completed push starts the game.
        if (buttonstate == ButtonBehavior.BUTTON_HELD)
            forwardbutton.GetComponent<SpriteRenderer>().sprite = forwardsprites[1];
        else
        {
            forwardbutton.GetComponent<SpriteRenderer>().sprite = forwardsprites[0];
            if (buttonstate == ButtonBehavior.BUTTON_PUSHED)
            {
                statemanager.SetState(StateManager.IN_GAME);
                Destroy(this);
            }
        }

        // powerchanged is never reset to zero, so once it is set this block runs every frame and
        // keeps all the visuals matched to the stored level.
        if (powerchanged > 0)
        {
            // The whole if/else-if chain below is the body of this one if. An ability at level 0
            // can be previewed but is never saved as ActivePowerup.
            if (getPowerupLevel(powerchanged - 1) > 0)
                if (powerchanged == 1)
                    PlayerPrefsManager.setValue("ActivePowerup", "Bomb");
                else if (powerchanged == 2)
                    PlayerPrefsManager.setValue("ActivePowerup", "Heal");
                else if (powerchanged == 3)
                    PlayerPrefsManager.setValue("ActivePowerup", "Chill");
                else if (powerchanged == 4)
                    PlayerPrefsManager.setValue("ActivePowerup", "Shield");
                else if (powerchanged == 5)
                    PlayerPrefsManager.setValue("ActivePowerup", "Morph");

            // The same rank-text rule as in Start, written one-based. For example, Chill (3) at
            // level 1 shows nextranks[1], while Heal (2) at level 1 shows nextranks[0].
            if (getPowerupLevel(powerchanged - 1) == 2)
            {
                nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[2];
                nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .685f, 1));
            }
            else if (getPowerupLevel(powerchanged - 1) == 1)
            {
                if (powerchanged < 3 || powerchanged == 4)
                    nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[0];
                else
                    nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[1];
                nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .685f, 1));
            }
            else
            {
                nextrank.GetComponent<SpriteRenderer>().sprite = nextranks[0];
                nextrank.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
            }

            // An ability at level 0 locks the forward button, showing the pressed sprite with no
            // pulse, so the game cannot start with an unowned ability.
            if (getPowerupLevel(powerchanged - 1) == 0)
            {
                forwardbutton.GetComponent<SpriteRenderer>().sprite = forwardsprites[1];
                ((Animator)forwardbutton.GetComponent(typeof(Animator))).enabled = false;
                forwardbehavior.Active = false;
            }
            else if (!forwardbehavior.Active)
            {
                forwardbutton.GetComponent<SpriteRenderer>().sprite = forwardsprites[0];
                ((Animator)forwardbutton.GetComponent(typeof(Animator))).enabled = true;
                forwardbehavior.Active = true;
            }

            if (upgraded)
            {
                // Takes the star prefab from the PSManager component on this GameObject. It spawns
                // at the star for the new level, so a purchase from level 0 to 1 uses
                // rankstars[0].
                pickupstar = ((PSManager)gameObject.GetComponent("PSManager")).pickupstar;
                pickupstar = (GameObject)Instantiate(pickupstar, rankstars[getPowerupLevel(powerchanged - 1) - 1].transform.position, Quaternion.Euler(-90, 0, 0));
                upgraded = false;
            }
            for (int i = 0; i < 3; ++i)
            {
                if (getPowerupLevel(powerchanged - 1) > i)
                    rankstars[i].GetComponent<SpriteRenderer>().sprite = ranksprites[1];
                else
                    rankstars[i].GetComponent<SpriteRenderer>().sprite = ranksprites[0];
            }
            // Same upgrade-button placement as in Start. The last branch catches levels above 2,
            // since 2 itself was matched first, and moves the button off-screen.
            if (getPowerupLevel(powerchanged - 1) == 2)
            {
                upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[2];
                upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
            }
            else if (getPowerupLevel(powerchanged - 1) == 1)
            {
                upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[1];
                upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
            }
            else if (getPowerupLevel(powerchanged - 1) == 0)
            {
                upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[0];
                upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .575f, 1));
            }
            else if (getPowerupLevel(powerchanged - 1) >= 2)
            {
                upgradebutton.GetComponent<SpriteRenderer>().sprite = upgradesprites[0];
                upgradebutton.renderer.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
            }
            // All buttons go back to the plain size with no pulse before the chosen one is
            // enlarged, so exactly one highlight remains when powerchanged is 1 to 5.
            abilitybutton1.transform.localScale = unselectedscale;
            abilitybutton2.transform.localScale = unselectedscale;
            abilitybutton3.transform.localScale = unselectedscale;
            abilitybutton4.transform.localScale = unselectedscale;
            abilitybutton5.transform.localScale = unselectedscale;
            ((Animator)abilitybutton1.GetComponent(typeof(Animator))).enabled = false;
            ((Animator)abilitybutton2.GetComponent(typeof(Animator))).enabled = false;
            ((Animator)abilitybutton3.GetComponent(typeof(Animator))).enabled = false;
            ((Animator)abilitybutton4.GetComponent(typeof(Animator))).enabled = false;
            ((Animator)abilitybutton5.GetComponent(typeof(Animator))).enabled = false;
            if (powerchanged == 1)
            {
                abilitybutton1.transform.localScale = selectedscale;
                ((Animator)abilitybutton1.GetComponent(typeof(Animator))).enabled = true;
            }
            else if (powerchanged == 2)
            {
                abilitybutton2.transform.localScale = selectedscale;
                ((Animator)abilitybutton2.GetComponent(typeof(Animator))).enabled = true;
            }
            else if (powerchanged == 3)
            {
                abilitybutton3.transform.localScale = selectedscale;
                ((Animator)abilitybutton3.GetComponent(typeof(Animator))).enabled = true;
            }
            else if (powerchanged == 4)
            {
                abilitybutton4.transform.localScale = selectedscale;
                ((Animator)abilitybutton4.GetComponent(typeof(Animator))).enabled = true;
            }
            else if (powerchanged == 5)
            {
                abilitybutton5.transform.localScale = selectedscale;
                ((Animator)abilitybutton5.GetComponent(typeof(Animator))).enabled = true;
            }

            // powerchanged + 2 is the same entry as ability index + 3 in Start. For example, Morph
            // (5) at level 2 uses abilitydescriptions[7].
            if (getPowerupLevel(powerchanged - 1) >= 2 && powerchanged >= 3)
                description.GetComponent<SpriteRenderer>().sprite = abilitydescriptions[powerchanged + 2];
        }
    }

    /// <summary>
    /// Start created these objects with Instantiate and no parent, so destroying this component
    /// does not remove them. Each one is destroyed here when any exit path calls Destroy(this).
    /// </summary>
    public virtual void OnDestroy()
    {
        Destroy(backbutton);
        Destroy(forwardbutton);
        Destroy(activeabilitytext);
        Destroy(abilitybutton1);
        Destroy(abilitybutton2);
        Destroy(abilitybutton3);
        Destroy(abilitybutton4);
        Destroy(abilitybutton5);
        Destroy(powerstab);
        Destroy(upgradestab);
        Destroy(currencytext);
        Destroy(description);
        Destroy(nextrank);
        for (int i = 0; i < 3; ++i)
            Destroy(rankstars[i]);
        Destroy(CurrencyBox);
        Destroy(upgradebutton);
        Destroy(starttext);
        Destroy(guide);
    }
}
