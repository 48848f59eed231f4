/*
 * Computes fall, the distance that dots and their effects move down each frame. It comes from the
 * time since Start, a continue slowdown and two chill factors. Start sets the tuning values and
 * start time, so it must run before Update; while paused, Update holds fall at zero. Continue
 * begins a slowdown that eases out over CONTINUE_MAX seconds, and ContinueResume keeps the clock a
 * fixed amount behind from then on.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{
	public ComboManager()
	{
		UnitsPerPixel = 0.01f;
		PixelsPerUnit = 100f;
	}
	
	public virtual void Start()
	{
		START_TIME = Time.time;
		SPEED_INCREASE = 0;
		INCREASE_AMOUNT = 0.0006f;
		consecutive = 0;
		CONSECUTIVE_MIN = 5;
		CONSECUTIVE_MIN_START = 5;
		FAILURE_AMOUNT = 0;
		FAILURE_PENALTY = 0.003f;
		PENALTY = 0.00003f;
		PENALTY_TIME = 0;
		PENALTY_DURATION = 120;
		INCREASE_PER_SECOND = 0.00043f;
		TIME_CAP = 185;
		BASE_SPEED = 0.013f;
		CONTINUE_TIME = 0;
		CONTINUE_MULT = 1;
		CONTINUE_RESET = 0.4f;
		CONTINUE_MAX = 13;
		RESUME_TIME = 13;
		pausedtime = 0;
		startpause = 0;
		isPaused = false;
		chillfactor = 0;
		powerupchillfactor = 0;
		resumed = false;
	}
	
	public virtual void pause(bool paused)
	{
		if(paused)
		{
			if(isPaused)
			{
				// A second pause without an unpause banks the time since the earlier pause start
				// before restarting the timer.
				pausedtime += Time.time - startpause;
			}
			startpause = Time.time;
		}
		else
		{
			pausedtime += Time.time - startpause;
		}
		isPaused = paused;
	}
	
	public virtual float getFall()
	{
		return fall;
	}
	
	public virtual float getTimeCap()
	{
		return TIME_CAP;
	}
	
	public virtual void Continue()
	{
		CONTINUE_TIME = CONTINUE_MAX;
	}
	
	public virtual void addBadDot()
	{
	}
	
	public virtual float getScoreMultiplier()
	{
		// The float divisor avoids integer division: 15 consecutive gives 2.0, and 7 gives about
		// 1.47.
		return consecutive / 15f + 1;
	}
	
	public virtual float getElapsed()
	{
		return timeelapsed;
	}
	
	public virtual void addCombo(bool success)
	{
	}
	
	public virtual void SetChillFactor(float amt)
	{
		chillfactor = amt;
	}
	
	public virtual void SetPowerupChillFactor(float amt)
	{
		powerupchillfactor = amt;
	}
	
	public virtual void ContinueResume()
	{
		resumed = true;
	}
	
	public virtual void Update()
	{
		if(isPaused)
		{
			fall = 0;
			return;
		}
		// Uses last frame's elapsed time, so the minimum falls from 5 to 0 across the cap; at 92.5
		// s it is 5 - floor(2.5) = 3.
		CONSECUTIVE_MIN = CONSECUTIVE_MIN_START - Mathf.FloorToInt(CONSECUTIVE_MIN_START * timeelapsed / TIME_CAP);
		timeelapsed = Time.time - START_TIME;
		CONTINUE_TIME = Mathf.Max(CONTINUE_TIME - Time.deltaTime, 0);
		// Right after Continue this is 1 - 13/13 * 0.4 = 0.6, rising linearly back to 1 as
		// CONTINUE_TIME runs out.
		CONTINUE_MULT = 1 - CONTINUE_TIME / CONTINUE_MAX * CONTINUE_RESET;
		if(resumed)
		{
			// Subtracted after each recomputation, so the clock stays 13 s behind instead of
			// drifting further.
			timeelapsed -= RESUME_TIME;
		}
		if(!(timeelapsed <= TIME_CAP))
		{
			timeelapsed = TIME_CAP;
		}
		if(PENALTY_TIME > 0)
		{
			PENALTY_TIME--;
		}
		fall = BASE_SPEED + INCREASE_PER_SECOND * timeelapsed;
// No deltaTime is applied, so fall is per frame. At the 185 s cap it is 0.013 + 0.07955 = 0.09255,
// and a 0.4 chill leaves 0.6 of that.
fall = (1-chillfactor)*(1-powerupchillfactor)*fall*CONTINUE_MULT;
	}
	
	public virtual void Main()
	{
	}
	
	public float UnitsPerPixel;
	
	public float PixelsPerUnit;
	
	public float fall = 0;
	
	public float timeelapsed = 0;
	
	public float START_TIME = 0;
	
	public float TIME_CAP = 0;
	
	public float SPEED_INCREASE = 0;
	
	public float INCREASE_AMOUNT = 0;
	
	public int consecutive = 0;
	
	public int CONSECUTIVE_MIN = 0;
	
	public int CONSECUTIVE_MIN_START = 0;
	
	public int FAILURE_AMOUNT = 0;
	
	public int PENALTY_TIME = 0;
	
	public float PENALTY = 0;
	
	public float FAILURE_PENALTY = 0;
	
	public int PENALTY_DURATION = 0;
	
	public float INCREASE_PER_SECOND = 0;
	
	public float BASE_SPEED = 0;
	
	public float CONTINUE_TIME = 0;
	
	public float CONTINUE_MULT = 0;
	
	public float CONTINUE_MAX = 0;
	
	public float CONTINUE_RESET = 0;
	
	public float RESUME_TIME = 0;
	
	public float pausedtime = 0;
	
	public float startpause = 0;
	
	public float chillfactor = 0;
	
	public float powerupchillfactor = 0;
	
	public bool isPaused = false;
	
	public bool resumed = false;
}
