/*
 * Runs a seven-stage guided tutorial on top of the GameScript dot game. Start builds the
 * instruction and header texts, the trace line, the managers and the health hearts, then starts
 * LoadStage for stage 1. Each frame, Update turns mouse or touch input into a falling trace, then
 * either retries LoadStage while loading is set or calls StageUpdate to judge the current stage.
 * StageUpdate reloads the stage or calls NextStage, which sets loading and opens a half-second
 * DelayLoading window. After stage 7 the script sets the game-over state and destroys itself, and
 * OnDestroy tears down what Start created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TutorialScript : GameScript
{

	/// <summary>
	/// Current stage, 1 through 7. LoadStage and StageUpdate branch on it, and NextStage ends the
	/// tutorial once it passes 7.
	/// </summary>
	public int tutorialStage;
	public ButtonBehavior b;
	public GameObject tutorialButton;
	/// <summary>
	/// Set by NextStage and left set by LoadStage while it waits. While true, Update calls
	/// LoadStage every frame instead of StageUpdate.
	/// </summary>
	public bool loading;
	/// <summary>
	/// DelayLoading clears this for half a second, and LoadStage builds nothing while it is false.
	/// </summary>
	public bool canload;
	/// <summary>
	/// Time stamp that stage 7 uses to end the tutorial 2.5 seconds after it loads.
	/// </summary>
	public float t;

	/// <summary>
	/// Instruction text near the bottom of the view. Its text and colour change per stage, and
	/// stage 7 moves it to the top.
	/// </summary>
	public GameObject text1;
	public TextMesh mesh1;
	public Animator animator1;

	/// <summary>
	/// Header text at the top of the view. Its animator state also gates LoadStage.
	/// </summary>
	public GameObject goodjobtext;
	public TextMesh goodjobmesh;
	public Animator goodjobanimator;
	/// <summary>
	/// Reset to 0 by each LoadStage that gets past its gate. A nonzero value when a stage's dots
	/// are all gone makes StageUpdate reload the stage instead of advancing.
	/// </summary>
	public int dotsdied;
	/// <summary>
	/// Counts loads of the current stage and is reset to 0 by NextStage. StageUpdate skips the
	/// stage once this exceeds 3, that is, on the fourth load.
	/// </summary>
	public int tries;

	public override IEnumerator Start()
	{
		font = Resources.Load("Fonts/FantasticParty") as Font;
		text1 = StateManager.textGO;

		// Viewport (.5, .2) centres the text horizontally, a fifth of the way up the view, at
		// distance 1 in front of the camera.
		text1 = Instantiate (text1, Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .2f, 1f)), Quaternion.identity) as GameObject;
		mesh1 = text1.GetComponent (typeof(TextMesh)) as TextMesh;
		mesh1.font = font;
		mesh1.fontSize = 100;
		mesh1.renderer.sortingLayerName = "UI";
		mesh1.renderer.sortingOrder = 5;
		mesh1.anchor = TextAnchor.MiddleCenter;
		mesh1.alignment = TextAlignment.Center;
		mesh1.color = new Color (0,0,0);
		text1.transform.localScale = new Vector3(0.08f, 0.08f, 1f);
		mesh1.text = "Connect same colors";


		
		// Each text gets its own Animator driven by the shared Tutorial controller, and the
		// triggers are set in the order shown.
		animator1 = text1.AddComponent(typeof(Animator)) as Animator;
		animator1.runtimeAnimatorController = Resources.Load("Animations/Tutorial", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		animator1.SetTrigger ("GoVisible");
		animator1.SetTrigger ("FadeIn");



		goodjobtext = StateManager.textGO;
		
		goodjobtext = Instantiate (goodjobtext, Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .85f, 1f)), Quaternion.identity) as GameObject;
		goodjobmesh = goodjobtext.GetComponent (typeof(TextMesh)) as TextMesh;
		goodjobmesh.font = font;
		goodjobmesh.fontSize = 100;
		goodjobmesh.renderer.sortingLayerName = "UI";
		goodjobmesh.renderer.sortingOrder = 5;
		goodjobmesh.anchor = TextAnchor.MiddleCenter;
		goodjobmesh.alignment = TextAlignment.Center;
		goodjobmesh.color = new Color (0,0,0);
		goodjobtext.transform.localScale = new Vector3(0.12f, 0.12f, 1f);
		goodjobmesh.text = "How to Play";
		
		goodjobanimator = goodjobtext.AddComponent(typeof(Animator)) as Animator;
		goodjobanimator.runtimeAnimatorController = Resources.Load("Animations/Tutorial", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		// The header starts invisible. LoadStage waits for this animator to reach its Invisible
		// state before building any stage.
		goodjobanimator.SetTrigger ("GoInvisible");
		goodjobanimator.SetTrigger ("FadeIn");

		LRObject = Resources.Load ("LRObject") as GameObject;
		traceRenderer = Instantiate (LRObject.GetComponent ("LineRenderer"), new Vector3 (0, 0, 0), Quaternion.identity) as LineRenderer;
		dot = Resources.Load ("Dot") as GameObject;
		
		ColorCount = new int[5];
		// These managers are added to this GameObject, and OnDestroy removes the combo and powerup
		// managers again.
		combomanager = gameObject.AddComponent ("ComboManager") as ComboManager;
		statemanager = gameObject.GetComponent ("StateManager") as StateManager;
		powerupmanager = gameObject.AddComponent ("PowerupManager") as PowerupManager; //for chill globs
		soundmanager = gameObject.GetComponent ("SoundManager") as SoundManager;
		scoremanager = gameObject.AddComponent ("ScoreManager") as ScoreManager;
		
		//GAME RENDERING MANAGEMENT
		traceTextures = new Texture2D[]{(Resources.Load ("Trace/RedTrace") as Texture2D),
			(Resources.Load ("Trace/YellowTrace") as Texture2D),
			(Resources.Load ("Trace/BlueTrace") as Texture2D),
			(Resources.Load ("Trace/RainbowTrace") as Texture2D),
			(Resources.Load ("Trace/TraceBlack") as Texture2D)};
		// The trace starts with the texture at index erase (4), the same texture Update restores
		// whenever nothing is being drawn.
		traceRenderer.renderer.material.mainTexture = traceTextures [(int)traceColor.erase];
		traceRenderer.useWorldSpace = false;
		traceLength = 0;
		traceRenderer.SetWidth (.2f, .2f);
		traceRenderer.renderer.material.renderQueue = 4000;
		// Update decrements traceTime once per frame and adds a point when it reaches zero. With
		// TRACE_RATE 2, a point is added every second frame while drawing, and MAX_TRACES caps the
		// trace at 70 points.
		TRACE_RATE = 2;
		traceTime = TRACE_RATE;
		MAX_TRACES = 70;
		traceFall = false;
		dottracecount = 0;

		traceRenderer.renderer.sortingLayerName = "Foreground";
		

		
		//HEALTH BAR MANAGEMENT
		health = MAX_HEALTH;
		healthsprites = new Sprite[]{(Resources.Load ("Health Bar/Heart1", typeof(Sprite)) as Sprite),(Resources.Load ("Health Bar/Heart1", typeof(Sprite)) as Sprite),(Resources.Load ("Health Bar/Heart1", typeof(Sprite)) as Sprite)};
		healthbar = new GameObject[]{(Resources.Load("HeartParent") as GameObject),
			(Resources.Load("HeartParent") as GameObject),
			(Resources.Load("HeartParent") as GameObject)};
		// The three heart prefabs sit along the bottom edge at 8%, 16% and 24% of the view width.
		// The array is then replaced by each instance's Heart child, so OnDestroy reaches the
		// instances through transform.parent.
		healthbar = new GameObject[]{ Instantiate(healthbar[0], Camera.main.ViewportToWorldPoint (new Vector3 (.08f, .04f, 1f)), Quaternion.identity) as GameObject,
			Instantiate(healthbar[1], Camera.main.ViewportToWorldPoint (new Vector3 (.16f, .04f, 1f)), Quaternion.identity) as GameObject,
			Instantiate(healthbar[2], Camera.main.ViewportToWorldPoint (new Vector3 (.24f, .04f, 1f)), Quaternion.identity) as GameObject};
		healthbar = new GameObject[]{ healthbar[0].transform.Find("Heart").gameObject,
			healthbar[1].transform.Find("Heart").gameObject,
			healthbar[2].transform.Find("Heart").gameObject};
		// The loop body sets the sorting layer. The increment part then assigns the sprite, stores
		// the parent's scale in healthscale before enlarging it by 1.25, sets sorting order 2 and
		// advances i. As a result, healthscale ends up holding the third heart's unscaled size.
		for(int i=0; i<3; (healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = healthsprites[i],
		   healthscale = healthbar[i].transform.parent.localScale, 
		   (healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingOrder = 2,
		    healthbar[i].transform.parent.localScale = healthbar[i].transform.parent.localScale*1.25f, i++)
			(healthbar[i].GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sortingLayerName = "UI";
		
		
		sky = statemanager.GetSky ();
				clouds = statemanager.GetClouds ();
		(clouds.GetComponent (typeof(Animator)) as Animator).SetTrigger ("Start");

		yield return StartCoroutine(DelayAndScale());

		// canload starts true, so the first LoadStage is gated only by the header animator.
		tutorialStage = 1;
		canload = true;
		tries = 0;
		StartCoroutine (LoadStage ());
	}
	/// <summary>
	/// Yields a single end-of-frame wait, which delays the first stage load by one frame.
	/// </summary>
	public virtual IEnumerator DelayAndScale(){
		yield return new WaitForEndOfFrame ();
	}

	public virtual IEnumerator LoadStage()
	{
		Vector2 targetPos = new Vector2();
		GameObject TempDot = null;
		// The lists are emptied before the readiness check, so every waiting call from Update
		// clears them again. Dots of the previous stage are dropped from tracking here, not
		// destroyed.
		DotList.Clear ();
		DotScripts.Clear ();
		DotList.TrimToSize ();
		DotScripts.TrimToSize ();
		loading = true;

		// Builds nothing while the header is fading out, is not yet Invisible, or canload is
		// false. loading stays true, so Update calls this again next frame until the gate opens.
		if (goodjobanimator.GetCurrentAnimatorStateInfo(0).IsName ("FadeOut") || !(goodjobanimator.GetCurrentAnimatorStateInfo(0).IsName ("Invisible") && canload))
			yield break;
		loading = false;
		dotsdied = 0;
		// Only loads that pass the gate count toward tries.
		tries++;

		if (tutorialStage == 1) {
			DotBehavior.spawnColor = 2; //red
			// A viewport y above 1 places the dots above the top edge of the view. Their z is then
			// forced to 0 so they sit on the play plane.
			TempDot = Instantiate (dot, Camera.main.ViewportToWorldPoint ((new Vector2 (.75f, 1.15f))), Quaternion.identity) as GameObject;
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback (this, combomanager, achievementmanager, soundmanager);
			TempDot.transform.localScale = new Vector2 (DOT_RADIUS, DOT_RADIUS);
			TempDot.transform.position = new Vector3 (TempDot.transform.position.x,TempDot.transform.position.y,0);
			DotList.Add (TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			TempDot = Instantiate (dot, Camera.main.ViewportToWorldPoint ((new Vector2 (.25f, 1.15f))), Quaternion.identity) as GameObject;
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback (this, combomanager, achievementmanager, soundmanager);
			TempDot.transform.localScale = new Vector2 (DOT_RADIUS, DOT_RADIUS);
			DotList.Add (TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			TempDot.transform.position = new Vector3 (TempDot.transform.position.x,TempDot.transform.position.y,0);

		} else if (tutorialStage == 2) {
			goodjobmesh.text = "Good Job!";
			
			DotBehavior.spawnColor = 0; //blue
			Vector3[] positions = new Vector3[]{Camera.main.ViewportToWorldPoint ((new Vector2 (.3f, 1.03f))), Camera.main.ViewportToWorldPoint ((new Vector2 (.6f, 1.03f))), Camera.main.ViewportToWorldPoint ((new Vector2 (.4f, 1.23f))), 
				Camera.main.ViewportToWorldPoint ((new Vector2 (.7f, 1.23f)))};
			// Uses the inherited field i as the loop counter.
			for (i = 0; i < 4; i++) {
				TempDot = Instantiate (dot, positions [i], Quaternion.identity) as GameObject;
				(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback (this, combomanager, achievementmanager, soundmanager);			
				TempDot.transform.localScale = new Vector2 (DOT_RADIUS, DOT_RADIUS);
				DotList.Add (TempDot);
				DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
				TempDot.transform.position = new Vector3 (TempDot.transform.position.x,TempDot.transform.position.y,0);
			}
			// After one frame, the first two of the four blue dots are recoloured to colour 1,
			// leaving two pairs of matching colours.
			yield return new WaitForEndOfFrame();
			(DotScripts [0] as DotBehavior).SetColor (1);
			(DotScripts [1] as DotBehavior).SetColor (1);
			

			
		} else if (tutorialStage == 3) {

			DotBehavior.spawnColor = 0; //blue
			Vector3[] positions = new Vector3[]{Camera.main.ViewportToWorldPoint ((new Vector2 (.8f, 1.05f))), Camera.main.ViewportToWorldPoint ((new Vector2 (.2f, 1.05f))), Camera.main.ViewportToWorldPoint ((new Vector2 (.5f, 1.05f)))};
			// Only the first two positions get blue dots here. The third position takes the
			// rainbow dot a frame later, which lands at index 2 of DotScripts, the index
			// StageUpdate checks.
			for (i = 0; i < 2; i++) {
				TempDot = Instantiate (dot, positions [i], Quaternion.identity) as GameObject;
				(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback (this, combomanager, achievementmanager, soundmanager);
				TempDot.transform.localScale = new Vector2 (DOT_RADIUS, DOT_RADIUS);
				DotList.Add (TempDot);
				DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
				TempDot.transform.position = new Vector3 (TempDot.transform.position.x,TempDot.transform.position.y,0);
			}
			yield return new WaitForEndOfFrame ();
			DotBehavior.spawnColor = 3; //rainbow
			TempDot = Instantiate (dot, positions [2], Quaternion.identity) as GameObject;
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback (this, combomanager, achievementmanager, soundmanager);
			TempDot.transform.localScale = new Vector2 (DOT_RADIUS, DOT_RADIUS);
			DotList.Add (TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			TempDot.transform.position = new Vector3 (TempDot.transform.position.x,TempDot.transform.position.y,0);
			(DotScripts [1] as DotBehavior).SetColor (1);
			mesh1.color = new Color (0.72157f, 0.29411f, 1f);
			mesh1.text = "Combo different colors";

		} else if (tutorialStage == 4) {

			DotBehavior.spawnColor = 100; //tap
			targetPos = Camera.main.ViewportToWorldPoint((new Vector2(.3f, 1.05f)));
			TempDot = Instantiate(dot, targetPos ,Quaternion.identity) as GameObject;
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback(this, combomanager, achievementmanager, soundmanager);
			TempDot.transform.localScale = new Vector2(DOT_RADIUS, DOT_RADIUS);
			DotList.Add(TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			
			mesh1.color = new Color (0, 0, 0);
			mesh1.text = "Tap!";
			
			
			
		} else if (tutorialStage == 5) {
			DotBehavior.spawnColor = 101; //tap
			targetPos = Camera.main.ViewportToWorldPoint((new Vector2(.7f, 1.05f)));
			TempDot = Instantiate(dot, targetPos ,Quaternion.identity) as GameObject;
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback(this, combomanager, achievementmanager, soundmanager);
			TempDot.transform.localScale = new Vector2(DOT_RADIUS, DOT_RADIUS);
			DotList.Add(TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			
			mesh1.color = new Color (0, 0, 0);
			mesh1.text = "Tap! Tap! Tap!";

			
		} else if (tutorialStage == 6) {
			t = Time.time + 1000000.1f;
			DotBehavior.spawnColor = 0; //blue
			yield return new WaitForEndOfFrame();
			combomanager.SetChillFactor (-2);
			targetPos = new Vector2(-2, Camera.main.orthographicSize + 2.5f*DOT_RADIUS*1.875f);
			mesh1.text = "Use When Full";
			
			// Fills the powerup meter so the player can try it. StageUpdate advances once
			// powerupamt drops back to 0.
			powerupmanager.powerupamt = powerupmanager.POWERUP_FULL;
			
		} else if (tutorialStage == 7) {
			t = Time.time;
			mesh1.text = "Now you're ready!";
			// Stage 7 moves the instruction text up to the header position.
			text1.transform.position = Camera.main.ViewportToWorldPoint (new Vector3 (.5f, .85f, 1f));
		}
		
	}
	
	/// <summary>
	/// Places one dot above the top of the view at a random spot clear of other colliders. For
	/// example, with orthographicSize 5 and DOT_RADIUS 0.4 (0.4×1.875 = 0.75), y falls between
	/// 7.625 and 8.375.
	/// </summary>
	public override IEnumerator Spawn()
	{
		GameObject TempDot = null;
		Vector2 targetPos = new Vector2();
		float ymax, ymin;
		
		ymax = Camera.main.orthographicSize + 4.5f*DOT_RADIUS*1.875f;
		ymin = Camera.main.orthographicSize + 3.5f*DOT_RADIUS*1.875f;
		// x stays within ±size: the half-height minus 2.6 dot radii, scaled by the aspect ratio.
		float size = (Camera.main.orthographicSize - DOT_RADIUS*1.875f*2*1.3f) * Camera.main.aspect;
		targetPos = new Vector2(Random.Range(-size, size), Random.Range(ymin, ymax));
		// One initial try plus up to three retries. If all four positions overlap a collider, the
		// call spawns nothing.
		int attempts = 3;
		Collider2D collisions = Physics2D.OverlapCircle (targetPos, DOT_RADIUS * 1.875f * 2 * Camera.main.aspect * 1.3f);
		while (attempts > 0 && collisions != null){
			targetPos = new Vector2(Random.Range(-size, size), Random.Range(ymin, ymax));
			collisions =  Physics2D.OverlapCircle (targetPos, DOT_RADIUS * 1.875f * 2 * Camera.main.aspect * 1.3f);
			attempts -= 1;
		}
		if (collisions == null) {
			TempDot = Instantiate(dot, targetPos ,Quaternion.identity) as GameObject;
			TempDot.transform.localScale = new Vector2(DOT_RADIUS, DOT_RADIUS);
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).SetCallback(this, combomanager, achievementmanager, soundmanager);
			DotList.Add(TempDot);
			DotScripts.Add ((TempDot.GetComponent ("DotBehavior") as DotBehavior));
			
			yield return new WaitForEndOfFrame();
			
			(TempDot.GetComponent ("DotBehavior") as DotBehavior).damage = 0;
		}
	}
	
	/// <summary>
	/// Keeps canload false for half a second, which holds back LoadStage after NextStage.
	/// </summary>
	public virtual IEnumerator DelayLoading()
	{
		canload = false;
		yield return new WaitForSeconds(0.5f);
		canload = true;
	}

	public virtual void NextStage()
	{
		// Checked before the increment, so leaving stages 1 and 4 does not replay the header fade.
		if (tutorialStage != 1 && tutorialStage != 4) {
			goodjobanimator.SetTrigger("GoInvisible");
			goodjobanimator.SetTrigger ("FadeIn");
		}
		

		// Pre-increment: finishing stage 7 resets the score, switches to GAME_OVER and destroys
		// this component, which runs OnDestroy.
		if (++ tutorialStage > 7) {
			scoremanager.score = 0;
			statemanager.SetState (StateManager.GAME_OVER);
			Destroy (this);
		} else {
			loading = true;
			StartCoroutine(DelayLoading ());
		}
		tries = 0;
	}

	/// <summary>
	/// Counts entries that are neither null references nor destroyed Unity objects. Destroyed
	/// objects compare equal to null through UnityEngine.Object.Equals.
	/// </summary>
	public virtual int CountNotNull(ArrayList l)
	{
		int count = 0;
		for (int i = 0; i < l.Count; i++)
			if (l[i] != null && !l[i].Equals(null))
				count += 1;
		return count;
	}

	public virtual void StageUpdate(){
		int numDots = CountNotNull (DotScripts);
		// After more than three loads the stage is skipped. DotList still holds the skipped
		// stage's dots, because LoadStage has not yet run again, so those dots are destroyed here.
		if (tries > 3) {
			NextStage ();
			for(int i = 0; i<DotList.Count; i++)
				Destroy(DotList[i] as GameObject);

		}
		 else if (tutorialStage == 1 || tutorialStage == 2 || tutorialStage == 4 || tutorialStage == 5) {
			// Once every dot is gone, the stage advances if dotsdied is 0 and reloads otherwise.
			if (numDots == 0)
				if (dotsdied == 0)
					NextStage ();
				else
					StartCoroutine (LoadStage ());
		} else if (tutorialStage == 3) {
			if (numDots == 0)
				if (dotsdied == 0)
					NextStage ();
				else
					StartCoroutine (LoadStage ());
			else if (numDots < 3) {
				// With exactly one dot left and that dot the rainbow one at index 2, the two
				// others were cleared together, so the stage waits. Any other partial clear
				// destroys the rest and reloads.
				if (tutorialStage == 3 && numDots == 1 && DotScripts[2] != null && !DotScripts[2].Equals(null))
					return;
				for(int i = 0; i<DotList.Count; i++)
					Destroy(DotList[i] as GameObject);
				StartCoroutine (LoadStage ());
			}
		}
		else if(tutorialStage == 6){
			// Random.Range(0, 15) returns 0 to 14, so each frame has a 1 in 15 chance to spawn a
			// dot.
			if(Random.Range(0,15) == 5)
				StartCoroutine(Spawn());
			// Health is refilled every frame, so this stage cannot be lost.
			if(health<MAX_HEALTH) health = MAX_HEALTH;
			if(powerupmanager.powerupamt ==0){
				NextStage();
				// Using the full meter ends the stage and clears the header text.
				goodjobmesh.text = string.Empty;
			}
		} else if(tutorialStage == 7){
			if(Time.time-t>=2.5f)
				NextStage();
		}
	}
	
	public override void Update()
	{
		Vector2 pos = new Vector2();
		bool activeState = false;
		// Mouse input is used on Windows and in the macOS editor; every other platform reads the
		// first touch.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			if (Input.GetMouseButton (0)) {
				// Maps pixels to world units. For example, with pixelWidth 800, orthographicSize 5
				// and aspect 1.6, a pixel x of 600 gives (600×10/800 − 5)×1.6 = 4.
				x = (Input.mousePosition.x * Camera.main.orthographicSize * 2 / Camera.main.pixelWidth - Camera.main.orthographicSize) * Camera.main.aspect;
				y = (Input.mousePosition.y * Camera.main.orthographicSize * 2 / Camera.main.pixelHeight - Camera.main.orthographicSize);
				pos = Input.mousePosition;
				
				activeState = true;
			}
		}
		else if (Input.touchCount > 0) {
			// A touch counts as drawing in every phase except Ended.
			if (Input.GetTouch(0).phase != TouchPhase.Ended) {
			x = (Input.GetTouch(0).position.x * Camera.main.orthographicSize * 2 / Camera.main.pixelWidth - Camera.main.orthographicSize) * Camera.main.aspect;
			y = (Input.GetTouch(0).position.y * Camera.main.orthographicSize * 2 / Camera.main.pixelHeight - Camera.main.orthographicSize);
			pos = Input.GetTouch(0).position;
			activeState = true;
			}
		}
		
		
		traceTime--;
		
		Vector2 point = new Vector2();
		
		// Each frame every trace point moves by fall, which is negated and scaled by timeScale, so
		// the trace drifts with the falling dots.
		float fall = combomanager.getFall();
		fall *= -Time.timeScale;
		
		// Pins the combo manager's start time to 20 seconds before now on every frame.
		combomanager.START_TIME = Time.time-20f;
		
		if(activeState){ //If the user is drawing a trace
			
			
			// activecolor -1 leaves the texture unchanged. Values of 100 and above drop 100 (101
			// uses index 1), 4 uses the rainbow texture, and other values index directly.
			if(activecolor >-1){
				if(activecolor != 4) {
					if(activecolor >=100)
						traceRenderer.renderer.material.mainTexture = traceTextures[activecolor-100];
					else{
					traceRenderer.renderer.material.mainTexture = traceTextures[activecolor];
				}
				}
				else
					traceRenderer.renderer.material.mainTexture = traceTextures[(int) traceColor.rainbow];//rainbow trace color
			}
			
			if(traceTime <= 0){ //adds a position to the tail of the trace
				// A lone touched dot whose colour is 100 or more, or exactly 5, adds no trace
				// points.
				if(!(touchedscripts.Count == 1 && ((touchedscripts[0] as DotBehavior).GetColor() >= 100 || (touchedscripts[0] as DotBehavior).GetColor() == 5))){
					
					// A point within 0.02 of the last one replaces it, keeping the length.
					// Otherwise the trace grows up to MAX_TRACES, and beyond that the oldest point
					// is dropped, so it holds at most 70 points.
					if(traceLength > 0 && Vector2.Distance( new Vector2(x,y), (Vector2)tracePositions[traceLength-1]) < 0.02f ){ //go ahead and remove the last spot...if it isn't far away enough from the next one
						tracePositions.RemoveAt(traceLength-1); 
					}
					else if(traceLength < MAX_TRACES)
					{traceLength++;
						traceRenderer.SetVertexCount(traceLength);
					}
					else
						tracePositions.RemoveAt(0);
					
					tracePositions.Add(new Vector2(x,y));
					traceTime = TRACE_RATE;
				}
			}
			
			for(int i = 0; i< traceLength; i++){
				point = (Vector2)tracePositions[i];
				point.y+=fall;
				tracePositions[i] = point;
				traceRenderer.SetPosition(i, point);
			}
			
			
		}
		else if(traceRenderer != null){
			// When not drawing, the line is emptied and the points are cleared, so the next trace
			// starts fresh.
			traceRenderer.renderer.material.mainTexture = traceTextures[(int) traceColor.erase];
			traceRenderer.SetVertexCount(0);
			// traceLength is the number of points in the trace, 0 when no trace exists.
			traceLength = 0;
			tracePositions.Clear();
			tracePositions.TrimToSize();
			
		}
		CheckMouseUp ();
		
		// While loading, LoadStage is retried every frame until its gate opens, and the stage is
		// not judged meanwhile.
		if (loading)
			StartCoroutine (LoadStage ());
		else
			StageUpdate ();

		// The powerup meter stays empty in every stage except 6.
		if (tutorialStage != 6)
			powerupmanager.powerupamt = 0;
	}
	
	public override void OnDestroy()
	{

		// Restores normal time scale, then destroys the remaining dots, the heart instances, the
		// managers and the texts that Start created.
		Time.timeScale = 1;
		for (int i = 0; i < DotList.Count;i++)
			if (DotList[i] != null)
				Destroy (DotList[i] as UnityEngine.Object);
		// healthbar holds the Heart children, so each whole heart instance is destroyed through
		// its parent.
		for (int i = 0; i < MAX_HEALTH; i++) {
			if (healthbar[i] != null) {
				Destroy (healthbar [i].transform.parent.gameObject);
			}
		}
		// The sky and clouds come from StateManager and are not destroyed. They only get their End
		// trigger and stop playback.
		if (sky != null) {
			(sky.GetComponent (typeof(UnityEngine.Animator)) as UnityEngine.Animator).SetTrigger ("End");
			(sky.GetComponent (typeof(UnityEngine.Animator)) as UnityEngine.Animator).StopPlayback ();
		}
		if (clouds != null) {
			(clouds.GetComponent (typeof(UnityEngine.Animator)) as UnityEngine.Animator).SetTrigger ("End");
			(clouds.GetComponent (typeof(UnityEngine.Animator)) as UnityEngine.Animator).StopPlayback ();
		}
		Destroy (powerupmanager);
		Destroy (combomanager);
		Destroy (achievementmanager);
		Destroy (traceRenderer.gameObject);
		Destroy (text1);
		Destroy (mesh1);
		Destroy (goodjobtext);
		Destroy (goodjobmesh);

	}

}

// Indexes of the rainbow and black textures in GameScript.traceTextures.
public enum traceColor { rainbow = 3, erase = 4 }
