/*
 * Drives one falling dot: its kind, how touches and taps affect it, its fall, and the damage it
 * deals on reaching the grass. SetCallback must be called before Start, because Start uses the
 * animator and game script it stores. Start then picks the kind from spawnColor or at random and
 * spawns any attached effect. Each Update moves the dot by the combo manager's fall, starts a
 * fresh grass check, and destroys the object once the death animation is done. Die is the only
 * place a dot is marked dying and its colour count lowered, and its guard makes that happen once.
 */
using System;
using UnityEngine;
using System.Collections;

public class DotBehavior : MonoBehaviour
{
	public virtual void Start()
	{
		cc2D = gameObject.AddComponent(typeof(CircleCollider2D)) as CircleCollider2D;
		cc2D.isTrigger = true;
		
		canDie = true;
		hasSlowed = false;
		morphdot = false;
		shield = false;
		chilled = false;
		powerupchilled = false;
		
		//set spawned color
		if (spawnColor != -1)
		{
			color = spawnColor;
			if (color == 101)
			{
				taps = 3;
				totalTaps = taps;
			}
		}
		else
		{
			//set random color - chance of a wild dot, else (when allowed) of a tap dot or a speed dot; else, random color
			color = UnityEngine.Random.Range(0,3);
			// Integer Range excludes the max, so the base colour is 0, 1 or 2, and the wild-dot
			// roll hits 5 with a chance of 1 in 19.
			if ( UnityEngine.Random.Range(1,20) == 5)
				color = 3;
			else if (GameScriptCallback.CanTapDotsSpawn())
			{
				// Tap chance is 3 in 29; failing that, a fresh roll gives a speed dot 5 times in
				// 29.
				if( UnityEngine.Random.Range(1,30) <= 3)
				{
					color = 101;
					transform.localScale = transform.localScale * 1.3f;
					taps = 3;
					totalTaps = taps;
				}
				else if( UnityEngine.Random.Range(1,30) <= 5)
				{
					color = 100;
					// A speed dot cannot die until OnBecameVisible sets canDie.
					canDie = false;
				}
			}	
		}
		
		//tutorial
		if (AchievementCallback != null)
			damage = 1;
		else 
			damage = 0;
		
		//set animation and color properties
		doteffect = (GameObject)Resources.Load("DotEffect");
		
		animator.SetInteger("Color", color);
		animator.SetTrigger("Created");
		
		if(GameScriptCallback.powerupmanager.IsMorphActive())
		{
			TurnToGrey();
		}
		if (color == 3)
		{
			de = (GameObject)Instantiate(doteffect, gameObject.transform.position, Quaternion.identity);
			de.transform.localScale = gameObject.transform.localScale;
			DotEffectBehavior deb = de.GetComponent("DotEffectBehavior") as DotEffectBehavior;
			StartCoroutine(deb.Play(DotEffectBehavior.WILD_DOT_EFFECT, ComboManagerCallback, this));
		}
		else if (color == 100)
		{
			Vector3 position = gameObject.transform.position;
			// Placed far above view; the trail's Play moves it next to this dot once the first
			// frame ends.
			position.y = 9999;
			de = (GameObject)Instantiate(doteffect, position, Quaternion.identity);
			de.transform.localScale = gameObject.transform.localScale;
			DotEffectBehavior deb = de.GetComponent("DotEffectBehavior") as DotEffectBehavior;
			StartCoroutine(deb.Play(DotEffectBehavior.SPEED_DOT_TRAIL_EFFECT, ComboManagerCallback, this));
			
			//make speed dot appear over tap dot - will need to change this if more than one type of speed dot
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 5;
		}
		
		// The collider radius is scaled by the transform, so dividing the world half-width by the
		// scale gives local units. For example, extents 0.5 at scale 2 gives 0.25 * 1.1 = 0.275.
		cc2D.radius = gameObject.renderer.bounds.extents.x / gameObject.transform.localScale.x * 1.1f;          
	}
	
	public virtual void OnMouseEnter()
	{
		if(GameScriptCallback.pauseState())
		{
			return;
		}
		
		//slow sustained if wild dot
		if (color == 3 && !animator.GetBool("Touched") && (Input.GetMouseButton(0) && !hasSlowed))
		{
			GameObject de = (GameObject)Instantiate(doteffect, gameObject.transform.position, Quaternion.identity);
			de.transform.localScale = gameObject.transform.localScale * 3;
			DotEffectBehavior deb = de.GetComponent("DotEffectBehavior") as DotEffectBehavior;
			StartCoroutine(deb.Play(DotEffectBehavior.WILD_DOT_PULSE_OUT, ComboManagerCallback, this));
			// Only the first pass with the button held triggers the slowdown; hasSlowed is never
			// reset here, so a wild dot slows play once.
			StartCoroutine(AnimationAfterSlowdown(40, 1));
			hasSlowed = true;
			SoundCallback.PlaySound("WildDot", 0);
		}
		
		//activate dot
		if ( color < 100 || color == 200)
			if(!dying && GameScriptCallback.DotSelected(this))
			{
				// Only plain-coloured and grey dots can be selected by touch, and DotSelected
				// decides. Touched drives the grow here and the shrink in CheckMouseUp.
				animator.SetBool("Touched",true);
				
				//actually make it 1.5x in size with +.5
				transform.localScale = transform.localScale * 1.2f;
			}
	}
	
	public virtual System.Collections.IEnumerator AnimationAfterSlowdown(int percent, float time)
	{
		// While chilled, fall is scaled by 1 - percent/100, so 40 gives 0.6, and the dot cannot
		// die. OnDestroy clears the factor if the dot goes before this finishes.
		canDie = false;
		ComboManagerCallback.SetChillFactor(percent/100f);
		chilled = true;
		
		yield return new WaitForSeconds(time-0.1f);
		GameObject de = (GameObject)Instantiate(doteffect, gameObject.transform.position, Quaternion.identity);
		de.transform.localScale = gameObject.transform.localScale * 3;
		DotEffectBehavior deb = de.GetComponent("DotEffectBehavior") as DotEffectBehavior;
		StartCoroutine(deb.Play(DotEffectBehavior.WILD_DOT_PULSE_IN, ComboManagerCallback, this));
		SoundCallback.PlaySound("WildDot", 1);
		ComboManagerCallback.SetChillFactor(0);
		canDie = true;
		chilled = false;
	}
	
	public virtual void CheckMouseUp()
	{
		if (!Input.GetMouseButton(0))
		{
			if (animator.GetBool("Touched"))
			{
				// Undoes the 1.2 growth from the touch, once per release.
				animator.SetBool("Touched",false);
				
				//actually make it normal size
				transform.localScale = transform.localScale/1.2f;
			}	
		}		
	}
	
	public virtual void Die()
	{
		if( !dying )
		{
			// Zeroing damage caps what any delayed CheckPosition would deal through its min.
			damage = 0;
			dying = true;
			if ( animator != null )
				animator.SetTrigger("Dead");
			else
				Debug.Log("problem");
			
			//kill speed dot effect - reset rotation
			if (color == 100)
				transform.rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(0, 360));
			
			// Reached once per dot because of the dying guard above.
			GameScriptCallback.UpdateColorCount(color, -1); 
		}
	}
	
	public virtual void OnMouseDown()
	{
		//tap dot and speed dot
		if( !dying && !GameScriptCallback.pauseState())
		{
			if ( color == 100)//speed dot
			{
				SoundCallback.PlaySound("FastDotPop", UnityEngine.Random.Range(0,3));
				if(!dying)
					GameScriptCallback.DotSelected(this);
				Die();
				
				((Camera.main.GetComponent(typeof(Animator))) as Animator).SetTrigger("Shake2");
			}
			else if ( color == 101)//tap dot
			{
				GameObject de = (GameObject)Instantiate(doteffect, gameObject.transform.position, Quaternion.identity);
				de.transform.localScale = gameObject.transform.localScale;
				DotEffectBehavior deb = de.GetComponent("DotEffectBehavior") as DotEffectBehavior;
				StartCoroutine(deb.Play(DotEffectBehavior.TAP_DOT_TAP_EFFECT, ComboManagerCallback, this));
					
				transform.localScale = transform.localScale * 0.9f;
				taps -= 1;
				// The sound index follows the tap count: with three taps, the presses play 0, 1
				// and 2.
				SoundCallback.PlaySound("TapDotPress",totalTaps - taps - 1);
				if( taps == 0)
				{
					// The last tap selects and kills the dot, as a speed-dot press does.
					if(!dying)
						GameScriptCallback.DotSelected(this);
					Die();
				}	
			}
			else
			{
				//because dot's enter is the same as a click press
				OnMouseEnter();	
			}
		}	
	}
	
	public virtual void OnBecameVisible()
	{
		//dot can die after it's visible on screen once
		canDie = true;
	}
	
	public virtual System.Collections.IEnumerator CheckPosition()
	{
		// A fresh copy starts every frame, so several may be waiting at once; the dying checks let
		// only the first one act.
		GameObject grass = GameScriptCallback.statemanager.grassback;
		if (shield)
		{
			//check boundaries of dot & grass
			if (gameObject != null)
			{
				// A shielded dot ends when its bottom edge passes below the grass top; an
				// unshielded one ends only once its top edge has.
				if ((gameObject.transform.position.y - gameObject.renderer.bounds.extents.y < grass.transform.position.y + grass.renderer.bounds.extents.y) && canDie)
				{
					//only animation that would cause late death
					if (animator.GetBool("Touched"))
						yield return new WaitForSeconds(1);
					//damage
					if ( !dying )
					{
						AchievementCallback.handleEvent(AchievementManager.EVENT_SHIELDED_DOT,0 ,0);
					
						Die();
					}
				}
			}
		}
		else
		{
			//check boundaries of dot & grass
			if (gameObject != null)
			{
				if ((gameObject.transform.position.y + gameObject.renderer.bounds.extents.y < grass.transform.position.y + grass.renderer.bounds.extents.y) && canDie)
				{
					//kill dot
					int dmg = damage;
					
					//only animation that would cause late death
					if (animator.GetBool("Touched"))
						yield return new WaitForSeconds(1);
					// Damage is read again after the wait, so a lower value set in the meantime
					// wins.
					dmg = Mathf.Min(dmg,damage);
					
					if ( !dying )
					{
						if (shield)
							AchievementCallback.handleEvent(AchievementManager.EVENT_SHIELDED_DOT,0,0);
					
						// A tutorial dot has no achievement manager and damage 0, so there is no
						// health loss or shake; the tutorial's died count goes up instead.
						GameScriptCallback.ChangeHealth(-dmg);
						if(damage > 0)
							 ((Camera.main.GetComponent(typeof(Animator))) as Animator).SetTrigger("Shake");
						if (AchievementCallback != null)
							AchievementCallback.handleEvent(AchievementManager.EVENT_MISS, (int)GameScriptCallback.scoremanager.GetScore(), ComboManagerCallback.getElapsed());
						else
							(GameScriptCallback as TutorialScript).dotsdied++;
						Die();
					}		
				}
			}
		}
	}
	
	public virtual void SetCallback(GameScript gs, ComboManager cm, AchievementManager am, SoundManager sm)
	{	
		// Start and Update use these references directly; only the achievement manager is checked
		// for null.
		animator = gameObject.GetComponent(typeof(Animator)) as Animator;
		GameScriptCallback = gs;
		ComboManagerCallback = cm;
		AchievementCallback = am;
		SoundCallback = sm;
	}
	
	public virtual void SetColor( int c )
	{
		//undo tap dot size and speed dot effect when the color changes
		if ( color == 101 && c != 101)
		{
			transform.localScale = transform.localScale / 1.3f;
		}
	
		if ( color == 100 && c != 100)
		{
			Destroy(de);
		}
		
		
		color = c;
		
		if ( animator != null)
		{
			animator.SetInteger("Color", color);
			animator.SetTrigger("ColorChange");
		}
		else
			Debug.Log("problem");
	}
	
	public virtual int GetColor()
	{
		return color;
	}
	
	public virtual void SetDamage(int d)
	{
		damage = d;
	}
	
	public virtual void TurnToGrey()
	{
		if(!dying)
		{
			SetColor(200);
			morphdot = true;
		}
	}
	
	public virtual void Update()
	{
		//get fall from combo manager, feed it in
		float fall = ComboManagerCallback.getFall();
		// Speed dots fall 1.5x faster, matching their trail effect.
		if (color == 100)
			fall *= 1.5f;
		if (fall != 0)
		{
			Vector3 position = transform.position;
			position.y -= fall;
			transform.position = position;
		}

		
		// Uses a 1.6 factor instead of Start's 1.1, so the touch area is wider from the first
		// Update on.
		cc2D.radius = gameObject.renderer.bounds.extents.x / gameObject.transform.localScale.x * 1.6f;
		
		//destroy when done dying
		if ( animator.GetCurrentAnimatorStateInfo(0).IsName("PostDeath") && canDie)
		{
			// Destruction waits for both PostDeath and canDie, so a dot that is chilled or not yet
			// visible lingers.
			Destroy(gameObject);
		}
		
		//shrink back when the mouse is released
		CheckMouseUp();
		
		//check if dot hits the grass
		StartCoroutine(CheckPosition());
		
		if ( AchievementCallback != null )
			AchievementCallback.handleEvent(AchievementManager.EVENT_DOT_POSITION, 0, transform.position.y);
	}
	
	public virtual void OnDestroy()
	{
		// Clears the slowdown a wild dot set, so fall is not left reduced.
		if ( chilled )
			ComboManagerCallback.SetChillFactor(0f);
	}
	
	public virtual void Main()
	{
	}
	/// <summary>
	/// When not -1, Start gives every new dot this shared colour instead of a random one.
	/// </summary>
	public static int spawnColor = -1;
	
	public int color = 0;
	
	public Animator animator;
	
	public CircleCollider2D cc2D;
	
	public bool dying = false;
	
	public int taps = 0;
	
	public int totalTaps = 0;
	
	public GameScript GameScriptCallback;
	
	public ComboManager ComboManagerCallback;
	
	public AchievementManager AchievementCallback;
	
	public SoundManager SoundCallback;
	
	public GameObject doteffect;
	
	public bool canDie = false;
	
	public int damage = 0;
	
	public bool hasSlowed = false;
	
	public bool chilled = false;
	
	public bool morphdot = false;
	
	public bool shield = false;
	
	public bool powerupchilled = false;
	
	public GameObject de;
	
	public object deathtime;
}
