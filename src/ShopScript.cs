using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class ShopScript : MonoBehaviour
{
	public GameObject superparent;

	public ScrollBehavior scroll;

	public float SUPER_MIN_Y;

	public float SUPER_MAX_Y;

	public GameObject powersparent;

	public GameObject rmtparent;

	public GameObject overlay;

	public GameObject button;

	public GameObject DotShopText;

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

	public float expandamount;

	public int expanded;

	public ButtonBehavior[] rmtbuttons;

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

	public GameObject rmttab;

	public GameObject sharetab;

	public ButtonBehavior powerstabbehavior;

	public ButtonBehavior rmttabbehavior;

	public ButtonBehavior sharetabbehavior;

	public ShopScript()
	{
		// An expandamount of 0.4 is the world height that one open row adds to the powers list,
		// and an expanded value of -1 means that no row is open; ExpandPowerup and
		// ContractPowerups both test it.
		expandamount = 0.4f;
		expanded = -1;
	}

	public virtual IEnumerator Start()
	{
		// The analytics event is sent only on Android and iPhone players; other platforms skip it.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			FlurryAgent.Instance.logEvent("Opened shop");
		}
		overlay = StateManager.overlayGO;
		button = StateManager.buttonGO;
		statemanager = gameObject.GetComponent("StateManager") as StateManager;
		// The secondary camera is switched on here and switched off again in OnDestroy. The powers
		// rows, stars and buy buttons are placed in its viewport, while the title, tabs, menu
		// button and currency use Camera.main.
		cam = GameObject.FindWithTag("SecondaryCamera").camera as Camera;
		cam.enabled = true;
		// superparent is the scrolling root. Both the powers panel and the real-money panel are
		// parented to it, so moving it through its ScrollBehavior moves both panels.
		superparent = (GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), Quaternion.identity);
		scroll = (ScrollBehavior)superparent.AddComponent("ScrollBehavior");
		powersparent = (GameObject)Object.Instantiate(Resources.Load("PowerShop"), cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)), Quaternion.identity);
		powersparent.transform.parent = superparent.transform;
		// The scroll limits come from the secondary camera: with the camera at y 0 and an
		// orthographicSize of 5, SUPER_MIN_Y is 1 and SUPER_MAX_Y is 12.5.
		SUPER_MIN_Y = cam.transform.position.y + cam.orthographicSize / 5;
		SUPER_MAX_Y = cam.transform.position.y + cam.orthographicSize * 2.5f;
		scroll.SetMinMax(SUPER_MIN_Y, SUPER_MAX_Y);
		DotShopText = Object.Instantiate(overlay, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.9f, 1)), Quaternion.identity) as GameObject;
		((SpriteRenderer)DotShopText.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/Shop/DotShopText", typeof(Sprite)) as Sprite;
		statemanager.Scale(DotShopText, Camera.main.orthographicSize * 0.6f, -1);
		((SpriteRenderer)DotShopText.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		CurrencyBox = Object.Instantiate(overlay, Camera.main.ViewportToWorldPoint(new Vector3(0.975f, 0.99f, 1)), Quaternion.identity) as GameObject;
		((SpriteRenderer)CurrencyBox.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Backgrounds/Shop/Currency", typeof(Sprite)) as Sprite;
		statemanager.Scale(CurrencyBox, Camera.main.orthographicSize * 0.25f, -1);
		((SpriteRenderer)CurrencyBox.GetComponent(typeof(SpriteRenderer))).sortingOrder = 7;
		powerstab = Object.Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0.15f, 0.85f, 1)), Quaternion.identity) as GameObject;
		((SpriteRenderer)powerstab.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		statemanager.Scale(powerstab, -1, Camera.main.orthographicSize * 0.05f);
		powerstabbehavior = powerstab.GetComponent("ButtonBehavior") as ButtonBehavior;
		((SpriteRenderer)powerstab.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		rmttab = Object.Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0.45f, 0.85f, 1)), Quaternion.identity) as GameObject;
		((SpriteRenderer)rmttab.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		statemanager.Scale(rmttab, -1, Camera.main.orthographicSize * 0.1f);
		rmttabbehavior = rmttab.GetComponent("ButtonBehavior") as ButtonBehavior;
		((SpriteRenderer)rmttab.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		sharetab = Object.Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.85f, 1)), Quaternion.identity) as GameObject;
		((SpriteRenderer)sharetab.GetComponent(typeof(SpriteRenderer))).sprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		statemanager.Scale(sharetab, -1, Camera.main.orthographicSize * 0.07f);
		sharetabbehavior = sharetab.GetComponent("ButtonBehavior") as ButtonBehavior;
		((SpriteRenderer)sharetab.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		PowersText = powersparent.transform.Find("PowersText").gameObject;
		// StarOn and StarOff are both the plain overlay prefab; whether a star shows as lit
		// depends only on the sprite set on each copy.
		StarOn = overlay;
		StarOnSprite = Resources.Load("Backgrounds/Shop/StarOn", typeof(Sprite)) as Sprite;
		StarOff = overlay;
		StarOffSprite = Resources.Load("Backgrounds/Shop/StarOff", typeof(Sprite)) as Sprite;
		// There is one list per powerup row, filled with three star objects once that row's level
		// is above zero.
		Stars = new ArrayList[]
		{
			new ArrayList(),
			new ArrayList(),
			new ArrayList(),
			new ArrayList(),
			new ArrayList()
		};
		// Row order is Bomb, Heal, Chill, Shield, Morph. The same order is used by powerupNames in
		// Update and by the digits of ActivePowerupLevelFull, read left to right.
		AbilityTexts = new GameObject[]
		{
			powersparent.transform.Find("Bomb").gameObject,
			powersparent.transform.Find("Heal").gameObject,
			powersparent.transform.Find("Chill").gameObject,
			powersparent.transform.Find("Shield").gameObject,
			powersparent.transform.Find("Morph").gameObject
		};
		// These start as five references to the button prefab and serve only as templates; the row
		// loop below replaces each with its own instance.
		PurchaseAbilityButtons = new GameObject[]
		{
			button,
			button,
			button,
			button,
			button
		};
		// The price sprite is indexed by the row's current level, 0 to 2. A row at level 3 has no
		// price to show.
		PurchaseAbilitySprites = new Sprite[]
		{
			Resources.Load("Backgrounds/Shop/1000Currency", typeof(Sprite)) as Sprite,
			Resources.Load("Backgrounds/Shop/3000Currency", typeof(Sprite)) as Sprite,
			Resources.Load("Backgrounds/Shop/9000Currency", typeof(Sprite)) as Sprite
		};
		nextranks = new Sprite[]
		{
			Resources.Load("Ability/NextRanks/NextRankTextC", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/NextRanks/NextRankTextB", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/NextRanks/NextRankTextA", typeof(Sprite)) as Sprite
		};
		// Viewport (100, 100) lies far outside the view, so the five next-rank labels start hidden
		// until NextRankSetup or ExpandPowerup places them.
		nextrank = new GameObject[]
		{
			(GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(100, 100, 0)), Quaternion.identity),
			(GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(100, 100, 0)), Quaternion.identity),
			(GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(100, 100, 0)), Quaternion.identity),
			(GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(100, 100, 0)), Quaternion.identity),
			(GameObject)Object.Instantiate(overlay, cam.ViewportToWorldPoint(new Vector3(100, 100, 0)), Quaternion.identity)
		};
		int i = 0;
		while (i < 5)
		{
			nextrank[i].transform.parent = powersparent.transform;
			i++;
		}
		// The five calls run with no ContractPowerups between them, and each index differs from
		// the last, so every call shifts. Afterwards expanded is 4, SUPER_MIN_Y is 2.0 below the
		// value already given to the scroll, and powersparent is 2.0 lower. Row i's text has been
		// raised (5 − i) × 0.4, so row 0 by 2.0 and row 4 by 0.4. The star lists are still empty
		// here, so no stars move.
		for (int ind = 0; ind < 5; ind++)
		{
			ExpandPowerup(ind);
		}
		yield return new WaitForEndOfFrame();
		// ActivePowerupLevelFull holds one decimal digit per row, and getPowerupLevel picks out
		// each digit.
		int levels = PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("ActivePowerupLevelFull"));
		i = 0;
		while (i < 5)
		{
			GameObject star = null;
			// The stars sit in viewport slots at x = 0.53 + j × 0.062 and y = 0.841 − i × 0.173.
			// For row 2 at level 1, that gives one lit star at (0.53, 0.495) and unlit stars at x
			// 0.592 and 0.654. A row at level 0 gets no stars here, which is why UpdatePowerup
			// creates them on the first purchase.
			int level = getPowerupLevel(i, levels);
			if (level > 0)
			{
				int j = 0;
				while (j < level)
				{
					star = (GameObject)Object.Instantiate(StarOn, cam.ViewportToWorldPoint(new Vector3(0.53f + j * 0.062f, 0.841f - i * 0.173f, 1)), Quaternion.identity);
					star.transform.parent = powersparent.transform;
					((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sprite = StarOnSprite;
					statemanager.Scale(star, -1, cam.orthographicSize * 0.049f);
					((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
					Stars[i].Add(star);
					j++;
				}
				j = 0;
				while (j < 3 - level)
				{
					star = (GameObject)Object.Instantiate(StarOff, cam.ViewportToWorldPoint(new Vector3(0.53f + (level + j) * 0.062f, 0.841f - i * 0.173f, 1)), Quaternion.identity);
					star.transform.parent = powersparent.transform;
					((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sprite = StarOffSprite;
					statemanager.Scale(star, -1, cam.orthographicSize * 0.049f);
					((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
					Stars[i].Add(star);
					j++;
				}
			}
			foreach (BoxCollider2D boxCollider in AbilityTexts[i].GetComponentsInChildren(typeof(BoxCollider2D)))
			{
				// The colliders on the two description children are cut to half their height.
				if (boxCollider.gameObject.name == "Description" || boxCollider.gameObject.name == "Description2")
				{
					Vector2 size = boxCollider.size;
					size.y = boxCollider.size.y * 0.5f;
					boxCollider.size = size;
				}
			}
			// The buy button for row i is placed at viewport x 0.85 and y 0.841 − i × 0.178. Its
			// price sprite is then picked from the level, and a level-3 row keeps the prefab's
			// sprite.
			PurchaseAbilityButtons[i] = (GameObject)Object.Instantiate(PurchaseAbilityButtons[i], cam.ViewportToWorldPoint(new Vector3(0.85f, 0.841f - i * 0.178f, 1)), Quaternion.identity);
			PurchaseAbilityButtons[i].transform.parent = powersparent.transform;
			statemanager.Scale(PurchaseAbilityButtons[i], -1, cam.orthographicSize * 0.2f);
			((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
			if (level == 0)
			{
				((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[0];
			}
			else if (level == 1)
			{
				((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[1];
			}
			else if (level == 2)
			{
				((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[2];
			}
			// Every buy button is parked off-screen after setup; ExpandPowerup brings back only
			// the open row's button.
			PurchaseAbilityButtons[i].transform.position = new Vector2(1000, 1000);
			// oldcurrency records the stored currency so that Update rewrites the text only when
			// the value changes.
			oldcurrency = PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency"));
			i++;
		}
		rmtparent = (GameObject)Resources.Load("RMTShop");
		// The real-money panel starts 2.2 orthographic sizes below the viewport centre, under the
		// powers panel. Being a child of superparent, it is reached by scrolling or by the rmt
		// tab.
		rmtparent = (GameObject)Object.Instantiate(rmtparent, cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0)) + new Vector3(0, -cam.orthographicSize * 2.2f, 0), Quaternion.identity);
		rmtparent.transform.parent = superparent.transform;
		// Button index k here is bought in Update as product "dd.currency." + (k + 1), so the
		// child named 1500 maps to product 1.
		rmtbuttons = new ButtonBehavior[]
		{
			rmtparent.transform.Find("1500").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
			rmtparent.transform.Find("4000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
			rmtparent.transform.Find("12500").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
			rmtparent.transform.Find("32000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior,
			rmtparent.transform.Find("80000").Find("Price").gameObject.GetComponent(typeof(ButtonBehavior)) as ButtonBehavior
		};
		menusprite = Resources.Load("Buttons/BackArrow", typeof(Sprite)) as Sprite;
		menubutton = (GameObject)Object.Instantiate(button, Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1)), Quaternion.identity);
		((SpriteRenderer)menubutton.GetComponent(typeof(SpriteRenderer))).sprite = menusprite;
		statemanager.Scale(menubutton, -1, Camera.main.orthographicSize * 0.07f);
		menubehavior = menubutton.GetComponent("ButtonBehavior") as ButtonBehavior;
		((SpriteRenderer)menubutton.GetComponent(typeof(SpriteRenderer))).sortingOrder = 3;
		font = (Font)Resources.Load("Fonts/FantasticParty");
		currencytext = StateManager.textGO;
		// The currency text sits just left of CurrencyBox at viewport x 0.96. With an upper-right
		// anchor and right alignment, longer numbers grow toward the left.
		currencytext = (GameObject)Object.Instantiate(currencytext, Camera.main.ViewportToWorldPoint(new Vector3(0.96f, 0.99f, 1)), Quaternion.identity);
		currencytext.transform.localScale = new Vector3(0.04f, 0.04f, 1);
		currencymesh = currencytext.GetComponent(typeof(TextMesh)) as TextMesh;
		currencymesh.font = font;
		currencymesh.fontSize = 100;
		currencymesh.renderer.sortingLayerName = "UI";
		currencymesh.renderer.sortingOrder = 10;
		currencymesh.anchor = TextAnchor.UpperRight;
		currencymesh.alignment = TextAlignment.Right;
		currencymesh.color = Color.white;
		currencymesh.text = PlayerPrefsManager.getValue("Currency") + string.Empty;
		// After a second end-of-frame wait, the menu button's collider is enlarged by 5 percent.
		yield return new WaitForEndOfFrame();
		(menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size = (menubutton.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size * 1.05f;
	}

	/// <summary>
	/// This returns the decimal digit for a row, where index 0 is the ten-thousands digit. The
	/// division is done in float and then truncated. For example, with levels 12030 and index 1:
	/// 12030 / 1000 is 12.03, which becomes 12, and 12 % 10 is 2. Index 4 divides by 1 and gives 0.
	/// Index 0 gives 1.
	/// </summary>
	public virtual int getPowerupLevel(int index, int levels)
	{
		levels = (int)(levels / Mathf.Pow(10, 5 - index - 1));
		levels %= 10;
		return levels;
	}

	/// <summary>
	/// This picks and places a row's next-rank label. Level 2 shows nextranks[2]. Level 1 shows
	/// nextranks[0] for rows 0–1 and nextranks[1] for rows 2–4, moved 0.5 right of and 2.35 above
	/// the row text. Any other level shows nextranks[0]. A level-2 label keeps its current position
	/// here.
	/// </summary>
	public virtual void NextRankSetup(int index, int level)
	{
		if (level == 2)
		{
			((SpriteRenderer)nextrank[index].GetComponent(typeof(SpriteRenderer))).sprite = nextranks[2];
		}
		else if (level == 1)
		{
			nextrank[index].transform.position = new Vector3(AbilityTexts[index].transform.position.x + 0.5f, AbilityTexts[index].transform.position.y + 2.35f, 1);
			if (index < 2)
			{
				((SpriteRenderer)nextrank[index].GetComponent(typeof(SpriteRenderer))).sprite = nextranks[0];
			}
			else
			{
				((SpriteRenderer)nextrank[index].GetComponent(typeof(SpriteRenderer))).sprite = nextranks[1];
			}
		}
		else
		{
			((SpriteRenderer)nextrank[index].GetComponent(typeof(SpriteRenderer))).sprite = nextranks[0];
		}
		statemanager.Scale(nextrank[index], cam.orthographicSize, -1);
		// Labels are visible only for levels 1 and 2; level 0 and level 3 or above are parked at
		// (1000, 1000).
		if (level >= 3 || level <= 0)
		{
			nextrank[index].transform.position = new Vector3(1000, 1000);
		}
	}

	/// <summary>
	/// This opens a row. Because the ability texts, stars, PowersText and, once instanced, the buy
	/// buttons are children of powersparent, raising rows 0..index by expandamount and then
	/// lowering the parent by the same amount leaves those rows in place in the world. Rows below
	/// index end up 0.4 lower, opening a gap for the buy button. The lowered SUPER_MIN_Y is only
	/// handed to the scroll later, by ContractPowerups.
	/// </summary>
	public virtual void ExpandPowerup(int index)
	{
		if (expanded == index)
		{
			return;
		}
		SUPER_MIN_Y -= expandamount;
		expanded = index;
		int level = getPowerupLevel(index, PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("ActivePowerupLevelFull")));
		NextRankSetup(index, level);
		if (level > 0 && level < 3)
		{
			// This places the label 2.75 above the row, replacing the 2.35 offset that
			// NextRankSetup gives level 1.
			nextrank[index].transform.position = new Vector3(AbilityTexts[index].transform.position.x + 0.5f, AbilityTexts[index].transform.position.y + 2.75f, 1);
		}
		if (level < 3)
		{
			// The buy button goes back to its viewport slot, shifted by superparent's current
			// offset from the camera so it follows the scroll. Once the button is a child of
			// powersparent, the added expandamount is cancelled by the parent being lowered at the
			// end of this method.
			PurchaseAbilityButtons[index].transform.position = cam.ViewportToWorldPoint(new Vector3(0.85f, 0.841f - index * 0.178f, 1)) + new Vector3(0, expandamount + superparent.transform.position.y - cam.transform.position.y, 0);
		}
		for (int i = index; i >= 0; i--)
		{
			Vector3 position = AbilityTexts[i].transform.position;
			position.y += expandamount;
			AbilityTexts[i].transform.position = position;
			foreach (GameObject star in Stars[i])
			{
				Vector3 starPosition = star.transform.position;
				starPosition.y += expandamount;
				star.transform.position = starPosition;
			}
		}
		Vector3 textPosition = PowersText.transform.position;
		textPosition.y += expandamount;
		PowersText.transform.position = textPosition;
		Vector3 parentPosition = powersparent.transform.position;
		parentPosition.y -= expandamount;
		powersparent.transform.position = parentPosition;
	}

	/// <summary>
	/// This closes the open row by undoing ExpandPowerup's moves for rows 0..expanded, so the rows
	/// below it return up by expandamount. It then passes the updated minimum to the scroll, hides
	/// that row's buy button, and resets expanded to -1.
	/// </summary>
	public virtual void ContractPowerups()
	{
		if (expanded == -1)
		{
			return;
		}
		Vector3 parentPosition = powersparent.transform.position;
		parentPosition.y += expandamount;
		powersparent.transform.position = parentPosition;
		SUPER_MIN_Y += expandamount;
		scroll.SetMinMax(SUPER_MIN_Y, SUPER_MAX_Y);
		Vector3 textPosition = PowersText.transform.position;
		textPosition.y -= expandamount;
		PowersText.transform.position = textPosition;
		for (int i = 0; i <= expanded; i++)
		{
			Vector3 position = AbilityTexts[i].transform.position;
			position.y -= expandamount;
			AbilityTexts[i].transform.position = position;
			foreach (GameObject star in Stars[i])
			{
				Vector3 starPosition = star.transform.position;
				starPosition.y -= expandamount;
				star.transform.position = starPosition;
			}
		}
		PurchaseAbilityButtons[expanded].transform.position = new Vector3(1000, 1000, 0);
		expanded = -1;
	}

	/// <summary>
	/// This is run after a purchase. It reads the new level from storage, sets the price sprite for
	/// the next rank, and refreshes the currency text. A stored level of 3 still gets sprite 2,
	/// though the caller then hides the button.
	/// </summary>
	public virtual void UpdatePowerup(int i)
	{
		int level = getPowerupLevel(i, PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("ActivePowerupLevelFull")));
		if (level == 0)
		{
			((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[0];
		}
		else if (level == 1)
		{
			((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[1];
		}
		else
		{
			((SpriteRenderer)PurchaseAbilityButtons[i].GetComponent(typeof(SpriteRenderer))).sprite = PurchaseAbilitySprites[2];
		}
		currencymesh.text = PlayerPrefsManager.getValue("Currency") + string.Empty;
		// Level 1 means this row was at level 0 when Start ran and so has no stars yet. Three are
		// built here, one lit and two unlit, at viewport y 0.8 − i × 0.173 plus the current scroll
		// offset and expandamount.
		if (level == 1)
		{
			GameObject star = null;
			for (int j = 0; j < level; j++)
			{
				star = (GameObject)Object.Instantiate(StarOn, cam.ViewportToWorldPoint(new Vector3(0.53f + j * 0.062f, 0.8f - i * 0.173f, 1)) + new Vector3(0, expandamount + superparent.transform.position.y - cam.transform.position.y, 0), Quaternion.identity);
				star.transform.parent = powersparent.transform;
				((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sprite = StarOnSprite;
				statemanager.Scale(star, -1, cam.orthographicSize * 0.049f);
				((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
				Stars[i].Add(star);
			}
			for (int k = 0; k < 3 - level; k++)
			{
				star = (GameObject)Object.Instantiate(StarOff, cam.ViewportToWorldPoint(new Vector3(0.53f + (level + k) * 0.062f, 0.8f - i * 0.173f, 1)) + new Vector3(0, expandamount + superparent.transform.position.y - cam.transform.position.y, 0), Quaternion.identity);
				star.transform.parent = powersparent.transform;
				((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sprite = StarOffSprite;
				statemanager.Scale(star, -1, cam.orthographicSize * 0.049f);
				((SpriteRenderer)star.GetComponent(typeof(SpriteRenderer))).sortingOrder = 4;
				Stars[i].Add(star);
			}
		}
		else
		{
			// For levels 2 and 3, the three existing stars are only recoloured: indexes below
			// level are lit. At level 2, stars 0 and 1 are lit and star 2 is unlit.
			for (int on = 0; on < level; on++)
			{
				((SpriteRenderer)(Stars[i][on] as GameObject).GetComponent(typeof(SpriteRenderer))).sprite = StarOnSprite;
			}
			for (int off = level; off < 3; off++)
			{
				((SpriteRenderer)(Stars[i][off] as GameObject).GetComponent(typeof(SpriteRenderer))).sprite = StarOffSprite;
			}
		}
	}

	public virtual void Update()
	{
		// Start builds what Update reads only after its first wait. The currency text is made last,
		// with no wait in between, so once it is set the rest is set as well.
		if (currencymesh == null)
		{
			return;
		}
		// The currency is read every frame and the text is rewritten only when its integer value
		// differs from oldcurrency.
		object value = PlayerPrefsManager.getValue("Currency");
		if (PlayerPrefsManager.toInt(value) != oldcurrency)
		{
			currencymesh.text = value + string.Empty;
			oldcurrency = PlayerPrefsManager.toInt(value);
		}
		int buttonState = menubehavior.getButtonState();
		string previousPowerup = default(string);
		int powerupLevel = default(int);
		((SpriteRenderer)menubutton.GetComponent(typeof(SpriteRenderer))).sprite = menusprite;
		// Leaving for the main menu destroys the stars, row texts, buy buttons and this component;
		// OnDestroy then removes the rest. Object.Destroy takes effect at the end of the frame, so
		// the rest of this Update still runs this frame.
		if (buttonState == ButtonBehavior.BUTTON_PUSHED)
		{
			statemanager.SetState(StateManager.MAIN_MENU);
			for (int i = 0; i < 5; i++)
			{
				foreach (GameObject star in Stars[i])
				{
					Object.Destroy(star);
				}
			}
			foreach (GameObject abilityText in AbilityTexts)
			{
				Object.Destroy(abilityText);
			}
			foreach (GameObject purchaseAbilityButton in PurchaseAbilityButtons)
			{
				Object.Destroy(purchaseAbilityButton.gameObject);
			}
			Object.Destroy(this);
		}
		buttonState = powerstabbehavior.getButtonState();
		// The powers tab jumps the scroll to its lowest position. The rmt tab below jumps it to
		// MAX_Y minus a quarter of the orthographic size, for example 1.25 when that size is 5.
		if (buttonState == ButtonBehavior.BUTTON_PUSHED)
		{
			Vector3 position = scroll.transform.position;
			position.y = scroll.MIN_Y;
			scroll.transform.position = position;
		}
		buttonState = rmttabbehavior.getButtonState();
		if (buttonState == ButtonBehavior.BUTTON_PUSHED)
		{
			Vector3 position = scroll.transform.position;
			position.y = scroll.MAX_Y - cam.orthographicSize / 4;
			scroll.transform.position = position;
		}
		buttonState = sharetabbehavior.getButtonState();
		string[] powerupNames = new string[]
		{
			"Bomb",
			"Heal",
			"Chill",
			"Shield",
			"Morph"
		};
		for (int index = 0; index < 5; index++)
		{
			ButtonBehavior buttonBehavior = PurchaseAbilityButtons[index].GetComponent("ButtonBehavior") as ButtonBehavior;
			buttonState = buttonBehavior.getButtonState();
			// For the purchase, ActivePowerup is set to this row's name before the level is read
			// and the purchase is made. The earlier value is put back afterwards whether or not
			// the purchase went ahead. Buying from level 2 reaches level 3, which hides the
			// button.
			if (buttonState == ButtonBehavior.BUTTON_PUSHED)
			{
				previousPowerup = (string)PlayerPrefsManager.getValue("ActivePowerup");
				PlayerPrefsManager.setValue("ActivePowerup", powerupNames[index]);
				powerupLevel = PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("ActivePowerupLevel"));
				if (InventoryManager.CanAffordPowerup(powerupLevel + 1))
				{
					InventoryManager.PurchasePowerupLevel(powerupLevel + 1);
					UpdatePowerup(index);
					NextRankSetup(index, powerupLevel + 1);
					if (powerupLevel + 1 == 3)
					{
						PurchaseAbilityButtons[index].transform.position = new Vector2(1000, 1000);
					}
				}
				else
				{
					Debug.Log("cant afford");
				}
				PlayerPrefsManager.setValue("ActivePowerup", previousPowerup);
			}
			foreach (ButtonBehavior rowButton in AbilityTexts[index].GetComponentsInChildren(typeof(ButtonBehavior)))
			{
				rowButton.Active = true;
				buttonState = rowButton.getButtonState();
				// A press does not count while the scroll is still moving at a speed of 0.1 or
				// more, so that a drag is not taken as a tap. A press opens this row, and its buy
				// button, in place of the row that was open.
				if (buttonState == ButtonBehavior.BUTTON_PUSHED && !(scroll.speed >= 0.1f))
				{
					ContractPowerups();
					ExpandPowerup(index);
					break;
				}
			}
			// The stored currency is recorded before the store purchase starts, so the text change
			// is picked up by the comparison at the top of Update.
			buttonBehavior = rmtbuttons[index];
			buttonState = buttonBehavior.getButtonState();
			if (buttonState == ButtonBehavior.BUTTON_PUSHED && !(scroll.speed >= 0.1f))
			{
				oldcurrency = PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("Currency"));
				IAPManager.buyItem("dd.currency." + (index + 1));
			}
		}
	}

	/// <summary>
	/// Destroying superparent also removes the powers and real-money panels parented to it. The
	/// secondary camera that Start enabled is switched off here.
	/// </summary>
	public virtual void OnDestroy()
	{
		Object.Destroy(superparent);
		Object.Destroy(menubutton);
		Object.Destroy(CurrencyBox);
		Object.Destroy(PowersText);
		Object.Destroy(DotShopText);
		Object.Destroy(currencytext);
		Object.Destroy(powerstab);
		Object.Destroy(rmttab);
		Object.Destroy(sharetab);
		cam.enabled = false;
	}

	public virtual void Main()
	{
	}
}
