/*
 * Makes an object a clickable button that other code polls. Start adds the collider that the mouse
 * callbacks need and finds the camera's SoundManager. The callbacks record a push or a hold, and
 * getButtonState reports that state once.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start () 
	{
		gameObject.AddComponent(typeof(BoxCollider2D));
		
		SoundControl = (Camera.main.GetComponent("SoundManager") as SoundManager);
		
		state = ButtonBehavior.BUTTON_WAITING;
		
		Active = true;
	}
	
	public virtual void toggleActive ( bool b )
	{
		Active = b;
	}
	
	public virtual void OnMouseUpAsButton()
	{
		if ( Active )
		{
			SoundControl.PlaySound("ButtonSounds",1);
			state = ButtonBehavior.BUTTON_PUSHED;
		}
	}
	
	public virtual void OnMouseDrag()
	{
		state = ButtonBehavior.BUTTON_HELD;
	}
	
	public virtual int getButtonState()
	{
		int returnstate = state;
		// Reading clears the state even while inactive, so each push reaches at most one caller
		// and anything recorded while inactive is lost.
		state = ButtonBehavior.BUTTON_WAITING;
		
		if (Active == false)
			return ButtonBehavior.BUTTON_WAITING;
		
		return returnstate;
	}
	
	public virtual void Main()
	{
	}
	public static int BUTTON_WAITING = -1;
	public static int BUTTON_PUSHED = 4;
	public static int BUTTON_HELD = 1;
	public static int BUTTON_RELEASED = 2;
	public static int BUTTON_HOVER = 3;
	
	public int state = 0;
	public bool Active = false;
	public SoundManager SoundControl;
}
