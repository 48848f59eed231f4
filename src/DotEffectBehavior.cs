/*
 * Plays an animated effect tied to a dot and moves it down with the dot's fall. Play is started as
 * a coroutine right after the effect is created, and its part before the first yield sets the
 * animator, parent and combo manager that Update uses. Update fires the death animation once the
 * parent dies or is gone, and destroys the effect at Completion.
 */
using UnityEngine;
using System.Collections;

public class DotEffectBehavior : MonoBehaviour
{
	public virtual IEnumerator Play(int ID, ComboManager cm, DotBehavior db)
	{
		id = ID;
		parent = db;
		combomanager = cm;
		
		animator = gameObject.GetComponent(typeof(Animator)) as Animator;
		
		animator.SetInteger("ID", ID);
		animator.SetTrigger("Start");
		
		//animation control
		if (Random.Range(0, 2) == 1)
			animator.SetBool("Clockwise", false);
		else
			animator.SetBool("Clockwise", true);
		
		
		if (ID == SPEED_DOT_TRAIL_EFFECT)
		{
			yield return new WaitForEndOfFrame();
			renderer.sortingLayerName = "Foreground";
			//control position
			Vector3 position = transform.position;
			// After the frame ends, the trail sits above the dot: three quarters of its own
			// half-height plus 0.07 higher, and 0.008 to the right.
			position.y = parent.gameObject.transform.position.y + renderer.bounds.extents.y * 0.75f + 0.07f;
			position.x = parent.gameObject.transform.position.x + 0.008f;
			transform.position = position;
		}
		if (ID == TAP_DOT_TAP_EFFECT)
		{
			renderer.sortingLayerName = "Foreground";
			transform.rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(0, 360));
		}
	}
	
	public virtual void Update()
	{
		if (!parent || parent.dying == true)
			animator.SetTrigger("Dead");
		if ( parent && id == TAP_DOT_TAP_EFFECT)
			transform.localScale = parent.gameObject.transform.localScale;
		
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("Completion"))
		{
			Destroy(gameObject);
		}
		//get fall from combo manager, feed it in
		float fall = combomanager.getFall();
		// Uses the same 1.5x factor as the speed dot, so the trail keeps pace.
		if (id == SPEED_DOT_TRAIL_EFFECT)
			fall *= 1.5f;
		Vector3 position = transform.position;
		position.y -= fall;
		transform.position = position;
	}
	
	public virtual void OnBecameInvisible() 
	{
		// A trail leaving view while its dot is below y 0 kills the dot.
		if ( parent && parent.gameObject.transform.position.y < 0 && id == SPEED_DOT_TRAIL_EFFECT)
			parent.Die();
	}
	
	public virtual void Main()
	{
	}
	
	public static int TAP_DOT_TAP_EFFECT = 1;
	public static int WILD_DOT_EFFECT = 2;
	public static int SPEED_DOT_TRAIL_EFFECT = 3;
	public static int WILD_DOT_PULSE_OUT = 4;
	public static int WILD_DOT_PULSE_IN = 5;
	
	
	public Animator animator;
	public ComboManager combomanager;
	public DotBehavior parent;
	public int id = 0;
}
