/*
 * Scrolls its object vertically by mouse drag, with momentum. Each frame Update turns the drag
 * since the last frame into a speed, moves the object by that speed and then decays it.
 * AdjustPosition clamps the height once SetMinMax has supplied limits.
 */
using UnityEngine;

public class ScrollBehavior : MonoBehaviour {
	
	public float DECAY = 0.02f;
	public float LOW_DECAY = 0.0075f;
	
	public float MAX_SPEED = 2.5f;
	
	public float MAX_Y;
	public float MIN_Y;
	
	public bool minmaxset = false;
	public float speed;
	
	public Vector3 pos;
	public Vector3 nullpos;
	
	public void Start () {
		// nullpos is a sentinel meaning there is no previous mouse sample, so the first pressed
		// frame sets no speed.
		nullpos = new Vector3(-100, -100, -100);
		pos = nullpos;
	}
	
	public void SetMinMax(float min, float max) {
		MIN_Y = min;
		MAX_Y = max;
		minmaxset = true;
	}
	
	public void AdjustPosition() {
		if (minmaxset) {
			if (transform.position.y < MIN_Y) {
				transform.position = new Vector3(transform.position.x, MIN_Y, transform.position.z);
				speed = 0;
			}
			if (transform.position.y > MAX_Y) {
				transform.position = new Vector3(transform.position.x, MAX_Y, transform.position.z);
				speed = 0;
			}
		}
	}
	
	public void Update () {
		float ds;
		
		if (Input.GetMouseButton(0)) {
			if (pos != nullpos) {
				ds = (1.25f)*(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - Camera.main.ScreenToWorldPoint(pos).y);
				if (Mathf.Abs(ds) > LOW_DECAY)
					speed = ds;
			}
			pos = Input.mousePosition;
		} else {
			pos = nullpos;
		}
		
		transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
		
		// Speeds under LOW_DECAY stop. Speeds up to 1 lose LOW_DECAY per frame, so 0.5 becomes
		// 0.4925. Speeds above MAX_SPEED are clamped, and all others lose DECAY.
		if (Mathf.Abs(speed) < LOW_DECAY)
			speed = 0;
		else if (Mathf.Abs(speed) <= 1)
			speed -= (Mathf.Sign(speed)*LOW_DECAY);
		else if (Mathf.Abs(speed) > MAX_SPEED)
			speed = (Mathf.Sign(speed)*MAX_SPEED);
		else 
			speed -= (Mathf.Sign(speed)*DECAY);
		
		AdjustPosition();
	}
}
