/*
 * Tracks a charge meter for one ability chosen from saved preferences and shows it as icons near
 * the bottom of the screen. Start caches sibling components and builds the effect object and three
 * icon objects. UpdateFullness adds charge, and Update scales, fades and moves the icons each
 * frame from that charge. When the meter is full and the button reports pushed, Update disables
 * the button and calls Activate, which spends one full bar and runs the matching ability. Most
 * abilities run as coroutines that re-enable the button when they end, and the morph, chill and
 * bomb flags are exposed through getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PowerupManager : MonoBehaviour
{
	public GameObject abilityButton;
	public Sprite[] abilitySprite;
	public GameObject secondButton;
	public GameObject powereffect;
	public Sprite powersprite;
	public GameObject powerimage;
	public ButtonBehavior button;
	/// <summary>
	/// Charge needed for one use; at level 3 up to twice this can be banked.
	/// </summary>
	public int POWERUP_FULL = 100;
	public int powerupamt;
	public string powerupname;
	public int poweruplevel;
	public StateManager statemanager;
	public GameScript gamescript;
	public ComboManager combomanager;
	public SoundManager soundcontrol;
	public ArrayList specialpowerups;
	public bool morphactive;
	public bool chillactive;
	public bool bombactive;
	public GameObject pickupheart;
	public GameObject firewall;
	public GameObject fillButton;
	public Vector3[] fullScales;

	public virtual void Start()
	{
		statemanager = (StateManager)gameObject.GetComponent("StateManager");
		gamescript = (GameScript)gameObject.GetComponent("GameScript");
		combomanager = (ComboManager)gameObject.GetComponent("ComboManager");
		soundcontrol = (SoundManager)Camera.main.GetComponent("SoundManager");
		// The name picks the effect sprite, the icon, the sound and the branch in Activate; a name
		// other than Heal, Bomb, Chill, Shield or Morph runs no ability.
		powerupname = (string)PlayerPrefsManager.getValue("ActivePowerup");
		// The saved level is used only when NewFirstTime reads as 0; any other value starts at
		// level 1.
		if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("NewFirstTime")) == 0)
		{
			poweruplevel = PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("ActivePowerupLevel"));
		}
		else
		{
			poweruplevel = 1;
		}
		// The effect starts on the background layer at order 0; Activate lifts it to the UI layer.
		powereffect = (GameObject)GameObject.Instantiate(Resources.Load("PowerEffectParent") as GameObject, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .5f, 1)), Quaternion.identity);
		powersprite = Resources.Load("PowerEffects/" + powerupname + "Effect", typeof(Sprite)) as Sprite;
		powerimage = powereffect.transform.Find("PowerEffect").gameObject;
		(powerimage.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = powersprite;
		powerimage.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, 0, 1));
		powerimage.renderer.sortingLayerName = "background";
		powereffect.renderer.sortingLayerName = "background";
		powerimage.renderer.sortingOrder = 0;
		powereffect.renderer.sortingOrder = 0;
		if (powerupname == "Bomb" || powerupname == "Chill")
		{
			statemanager.Scale(powerimage, Camera.main.orthographicSize, Camera.main.orthographicSize);
		}
		else if (powerupname == "Shield")
		{
			statemanager.Scale(powerimage, Camera.main.orthographicSize * 1.1f, -1);
		}
		// Sprite order must match the index chosen below: Bomb 0, Heal 1, Chill 2, Shield 3, Morph
		// 4. Any other name, Bomb included, keeps index 0.
		abilitySprite = new Sprite[]
		{
			Resources.Load("Ability/ASIcons/BombIcon", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/ASIcons/HealIcon", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/ASIcons/ChillIcon", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/ASIcons/ShieldIcon", typeof(Sprite)) as Sprite,
			Resources.Load("Ability/ASIcons/MorphIcon", typeof(Sprite)) as Sprite
		};
		abilityButton = StateManager.buttonGO;
		// Viewport point (2,2) lies outside the visible 0..1 range, so the icons start off-screen;
		// Update and Activate reuse this point as the hidden position.
		secondButton = (GameObject)(GameObject.Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity));
		fillButton = (GameObject)(GameObject.Instantiate(StateManager.overlayGO, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity));
		abilityButton = (GameObject)(GameObject.Instantiate(abilityButton, Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)), Quaternion.identity));
		int index = 0;
		if (powerupname == "Heal") index = 1;
		else if (powerupname == "Chill") index = 2;
		else if (powerupname == "Shield") index = 3;
		else if (powerupname == "Morph") index = 4;

		(abilityButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = abilitySprite[index];
		abilityButton.renderer.sortingLayerName = "UI";
		abilityButton.renderer.sortingOrder = 2;
		statemanager.Scale(abilityButton, -1, Camera.main.orthographicSize * .125f);

		(secondButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = abilitySprite[index];
		// The second icon is half transparent; the fill icon's .75 alpha is overwritten by Update
		// every frame while the meter is below full.
		var secondColor = ((SpriteRenderer)secondButton.GetComponent(typeof(SpriteRenderer))).color; secondColor.a = .5f; (secondButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = secondColor;
		secondButton.renderer.sortingLayerName = "UI";
		secondButton.renderer.sortingOrder = 2;
		statemanager.Scale(secondButton, -1, Camera.main.orthographicSize * .1f);

		(fillButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = abilitySprite[index];
		var fillColor = ((SpriteRenderer)fillButton.GetComponent(typeof(SpriteRenderer))).color; fillColor.a = .75f; (fillButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = fillColor;
		fillButton.renderer.sortingLayerName = "UI";
		fillButton.renderer.sortingOrder = 2;
		statemanager.Scale(fillButton, -1, Camera.main.orthographicSize * .125f);

		// Scales are captured right after sizing, because Update multiplies them by the charge
		// fraction each frame; index 0 serves the fill icon, which was sized the same as the main
		// icon.
		fullScales = new Vector3[] { abilityButton.transform.localScale, secondButton.transform.localScale };

		button = (ButtonBehavior)abilityButton.GetComponent("ButtonBehavior");
		powerupamt = 0;
		// Abilities listed here gain bonus charge at level 2 and above in UpdateFullness.
		specialpowerups = new ArrayList();
		specialpowerups.Add("Heal");
		specialpowerups.Add("Bomb");
		specialpowerups.Add("Shield");
		morphactive = false;
		chillactive = false;
		bombactive = false;
	}

	/// <summary>
	/// Adds charge with a level bonus, then caps it. Example with amt 10: Heal at level 2 gains 15,
	/// at level 3 gains 20; Chill at level 3 gains 10. Level 3 caps at 200, other levels at 100.
	/// Negative amounts are not clamped.
	/// </summary>
	public virtual void UpdateFullness(float amt)
	{
		float specialBonus = 0;
		if (specialpowerups.Contains(powerupname) && poweruplevel >= 2)
		{
			if (poweruplevel == 2) specialBonus = .5f * amt;
			else specialBonus = amt;
		}
		// The sum is truncated to int, so adding 7.5 to 0 gives 7 and the fraction is lost on each
		// call.
		powerupamt = (int)(powerupamt + (amt + specialBonus));
		// The else pairs with the level test: above 100 and not level 3 resets to exactly 100.
		if (powerupamt > POWERUP_FULL)
			if (poweruplevel == 3) { if (powerupamt > 2 * POWERUP_FULL) powerupamt = 2 * POWERUP_FULL; }
			else powerupamt = POWERUP_FULL;
	}

	/// <summary>
	/// Spawns the heart effect near bottom centre, adds one health and re-enables the button at
	/// once, since there is no duration to wait for.
	/// </summary>
	public virtual void Heal()
	{
		pickupheart = ((PSManager)gameObject.GetComponent("PSManager")).pickupheart;
		pickupheart = (GameObject)GameObject.Instantiate(pickupheart, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .1f, 1)), Quaternion.identity);
		gamescript.ChangeHealth(1);
		if (gamescript.achievementmanager != null)
			gamescript.achievementmanager.handleEvent(AchievementManager.EVENT_HEAL, 0, gamescript.combomanager.getElapsed());
		button.toggleActive(true);
	}

	/// <summary>
	/// Calls Die on every dot in the list, but the achievement count covers only dots not already
	/// dying. bombactive stays true for two seconds after the Over trigger.
	/// </summary>
	public virtual IEnumerator Bomb()
	{
		bombactive = true;
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Activated");
		ArrayList dots = gamescript.DotScripts;
		int count = 0;
		foreach (object obj in dots)
		{
			DotBehavior dot = (DotBehavior)obj;
			if (dot != null && !dot.dying)
			{
				count++;
				dot.Die();
			}
			else if (dot != null && dot.dying)
			{
				dot.Die();
			}
		}
		if (gamescript.achievementmanager != null)
			gamescript.achievementmanager.handleEvent(AchievementManager.EVENT_BOMB, count, 0);
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Over");
		yield return new WaitForSeconds(2);
		bombactive = false;
		button.toggleActive(true);
	}

	/// <summary>
	/// Makes every dot harmless for 2 seconds, or 3 at level 2 and above, then restores damage 1
	/// and spawns the fire wall. The button comes back 5 seconds after that.
	/// </summary>
	public virtual IEnumerator Shield()
	{
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Shield");
		ArrayList dots = gamescript.DotScripts;
		int i = 0;
		// The loop's step clause sets shield after each SetDamage(0) call, so each dot gets both.
		for (; i < dots.Count; (dots[i] as DotBehavior).shield = true, i++)
			(dots[i] as DotBehavior).SetDamage(0);
		float duration = 0;
		if (poweruplevel >= 2)
			duration = 3;
		else
			duration = 2;
		yield return new WaitForSeconds(duration);
		firewall = ((PSManager)gameObject.GetComponent("PSManager")).firewall;
		firewall = (GameObject)GameObject.Instantiate(firewall, Camera.main.ViewportToWorldPoint(new Vector3(.5f, .15f, 1)), Quaternion.Euler(-90, 0, 0));
		float yLimit = 0;
		for (i = 0; i < dots.Count; i++)
		{
			(dots[i] as DotBehavior).SetDamage(1);
			(dots[i] as DotBehavior).shield = false;
			if ((dots[i] as DotBehavior) != null)
			{
				// yLimit is a world-space y, not a viewport value; only dots below it whose
				// animator Touched flag is false are killed.
				if ((((DotBehavior)dots[i]).gameObject.transform.position.y < yLimit) && (!((DotBehavior)dots[i]).animator.GetBool("Touched")))
					(dots[i] as DotBehavior).Die();
			}
		}
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Over");
		yield return new WaitForSeconds(5);
		button.toggleActive(true);
	}

	/// <summary>
	/// Chills every dot that is not dying. Level 2 and above uses factor .75 for 4.5 seconds, level
	/// 1 uses .7 for 3 seconds. The Over trigger fires at duration minus 2 (2.5 or 1 second), the
	/// factor clears 2 seconds later, and the button returns 5 seconds after that.
	/// </summary>
	public virtual IEnumerator Chill()
	{
		chillactive = true;

		ArrayList dots = gamescript.DotScripts;

		foreach (object obj in dots)
		{
			DotBehavior dot = (DotBehavior)obj;
			if (dot != null && !dot.dying)
			{
				dot.powerupchilled = true;
			}
		}
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Activated");
		float duration = 0;
		if (poweruplevel >= 2)
		{
			combomanager.SetPowerupChillFactor(.75f);
			duration = 4.5f;
		}
		else if (poweruplevel == 1)
		{
			combomanager.SetPowerupChillFactor(.7f);
			duration = 3;
		}
		yield return new WaitForSeconds(duration - 2);
		(powerimage.GetComponent(typeof(Animator)) as Animator).SetTrigger("Over");
		yield return new WaitForSeconds(2);
		combomanager.SetPowerupChillFactor(0);
		chillactive = false;
		yield return new WaitForSeconds(5);
		button.toggleActive(true);
	}

	/// <summary>
	/// Destroys every dot effect in the scene, lowers the five colour counts, turns each dot grey
	/// and holds morphactive for 4 seconds at level 2 and above, 2 at level 1. The button returns 5
	/// seconds later.
	/// </summary>
	public virtual IEnumerator Morph()
	{
		float duration = 0;
		int cnt = 0;
		DotEffectBehavior[] effects = (DotEffectBehavior[])FindObjectsOfType(typeof(DotEffectBehavior));
		for (int j = effects.Length; cnt < j; cnt++)
			Destroy(effects[cnt].gameObject);

		// Takes 100 off each of the colour counts, fast and tap included, once all dot effects have
		// been destroyed.
		gamescript.UpdateColorCount(0, -100);
		gamescript.UpdateColorCount(1, -100);
		gamescript.UpdateColorCount(2, -100);
		gamescript.UpdateColorCount(100, -100);
		gamescript.UpdateColorCount(101, -100);
		morphactive = true;
		ArrayList dots = gamescript.DotScripts;
		for (int i = 0; i < dots.Count; i++)
			(dots[i] as DotBehavior).TurnToGrey();
		if (poweruplevel >= 2)
			duration = 4;
		else if (poweruplevel == 1)
			duration = 2;
		yield return new WaitForSeconds(duration);
		morphactive = false;
		yield return new WaitForSeconds(5);
		button.toggleActive(true);
	}

	/// <summary>
	/// Converts a percent to a factor, so 30 gives .3, holds it for time seconds, then sets it to
	/// 0. This goes through SetChillFactor, not the powerup chill setter.
	/// </summary>
	public virtual IEnumerator GradualSlowdown(int percent, float time)
	{
		combomanager.SetChillFactor(percent / 100.0f);
		yield return new WaitForSeconds(time);
		combomanager.SetChillFactor(0);
	}

	public virtual bool IsMorphActive()
	{
		return morphactive;
	}

	public virtual bool IsChillActive()
	{
		return chillactive;
	}

	public virtual bool IsBombActive()
	{
		return bombactive;
	}

	public virtual void Activate()
	{
		// Heal at full health only re-enables the button; no charge is spent and no sound plays.
		if (powerupname == "Heal" && gamescript.health == gamescript.MAX_HEALTH)
			button.toggleActive(true);
		else
		{
			soundcontrol.PlaySound("Abilities", powerupname);
			// Moves the effect onto the UI layer so it draws above gameplay.
			powerimage.renderer.sortingLayerName = "UI";
			powereffect.renderer.sortingLayerName = "UI";
			powerimage.renderer.sortingOrder = 1;
			powereffect.renderer.sortingOrder = 3;
			if (powerupname == "Heal")
				Heal();
			else if (powerupname == "Bomb")
				StartCoroutine(Bomb());
			else if (powerupname == "Chill")
				StartCoroutine(Chill());
			else if (powerupname == "Shield")
				StartCoroutine(Shield());
			else if (powerupname == "Morph")
				StartCoroutine(Morph());
			// With two bars banked, only the second icon is hidden. For example, 200 minus 100
			// leaves 100, so the main icon stays.
			if (powerupamt >= POWERUP_FULL * 2)
				secondButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
			else
				abilityButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
			powerupamt -= POWERUP_FULL;
			// Calling with 0 reapplies the level cap to the reduced charge.
			UpdateFullness(0);
			if (gamescript.achievementmanager != null)
				gamescript.achievementmanager.handleEvent(AchievementManager.EVENT_USE_POWERUP, (int)gamescript.scoremanager.GetScore(), 0);
		}
	}

	public virtual void pause(bool b)
	{
		button.toggleActive(b);
	}

	public virtual void Update()
	{
		// References are fetched again if they are still null when a frame runs.
		if (combomanager == null)
			combomanager = (ComboManager)gameObject.GetComponent("ComboManager");
		if (statemanager == null)
			statemanager = (StateManager)gameObject.GetComponent("StateManager");
		if (gamescript == null)
			gamescript = (GameScript)gameObject.GetComponent("GameScript");
		if (soundcontrol == null)
			soundcontrol = (SoundManager)Camera.main.GetComponent("SoundManager");

		if (powerupamt >= POWERUP_FULL)
		{
			// The sound plays only on the frame the icon leaves the hidden point.
			if (abilityButton.transform.position == Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1)))
				soundcontrol.PlaySound("ButtonSounds", 3);
			abilityButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .08f, 1));
			fillButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(2, 2, 1));
			if (powerupamt > POWERUP_FULL * 2)
				secondButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.6675f, .08f, 1));
		}
		else
		{
			secondButton.transform.localScale = fullScales[1] * (powerupamt * 0f / (POWERUP_FULL * 2.0f));
			// Below full, the fill icon grows and fades in with charge: 50 of 100 gives half scale
			// and alpha .5.
			fillButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.5f, .08f, 1));
			fillButton.transform.localScale = fullScales[0] * (powerupamt * 1.0f / POWERUP_FULL);

			var color = ((SpriteRenderer)fillButton.GetComponent(typeof(SpriteRenderer))).color; color.a = powerupamt * 1.0f / POWERUP_FULL; (fillButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color;
		}
		// Between 101 and 200 the second icon scales by charge over 200 with half that as alpha:
		// 150 gives scale .75 and alpha .375.
		if (powerupamt <= POWERUP_FULL * 2 && powerupamt > POWERUP_FULL)
		{
			secondButton.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(.6675f, .08f, 1));
			secondButton.transform.localScale = fullScales[1] * (powerupamt * 1.0f / (POWERUP_FULL * 2.0f));

			var color = ((SpriteRenderer)secondButton.GetComponent(typeof(SpriteRenderer))).color; color.a = .5f * (powerupamt * 1.0f / (POWERUP_FULL * 2.0f)); (secondButton.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).color = color;
		}

		// Needs a full bar, no pause, health above 0 and a pushed button. The button is disabled
		// before Activate and re-enabled by the ability when it ends.
		if (powerupamt >= POWERUP_FULL && !gamescript.pauseState() && gamescript.health > 0 && button.getButtonState() == ButtonBehavior.BUTTON_PUSHED)
		{
			button.toggleActive(false);
			Activate();
		}
	}

	/// <summary>
	/// The icons and effect were instantiated without a parent, so they are destroyed explicitly
	/// along with this component.
	/// </summary>
	public virtual void OnDestroy()
	{
		Destroy(abilityButton);
		Destroy(secondButton);
		Destroy(powereffect);
		Destroy(fillButton);
	}
	public virtual void Main()
	{
	}
}
