// Stand-in for the Unity engine, written from how the game's scripts call it (not Unity's code):
// animators that keep their parameters and move between the named states of the game's
// controller data (Resources/Animators.txt). Nothing is animated on screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal string first = "";
		// From state ("*" for any), trigger name or seconds as text, to state.
		internal readonly List<string[]> transitions = new List<string[]>();
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return state != "" && (name == state || name == "Base Layer." + state); }
	}

	public struct AnimationInfo { }

	public class Animator : Behaviour
	{
		public float speed = 1;
		RuntimeAnimatorController controller;
		string state = "";
		float inState;
		HashSet<string> triggers = new HashSet<string>();
		Dictionary<string, object> values = new Dictionary<string, object>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; state = value == null ? "" : value.first; inState = 0; }
		}

		public void SetTrigger(string name) { triggers.Add(name); }

		public void ResetTrigger(string name) { triggers.Remove(name); }

		public void SetBool(string name, bool value) { values[name] = value; }

		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && (bool)v; }

		public void SetInteger(string name, int value) { values[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

		public AnimationInfo[] GetCurrentAnimationClipState(int layer) { return new AnimationInfo[0]; }

		public void StopPlayback() { }

		internal object Parameter(string name) { object v; return values.TryGetValue(name, out v) ? v : null; }

		// One transition a frame at most: a trigger from this state or any other, or the time
		// spent in this state, scaled by speed and the game's time scale.
		internal void Advance(float delta)
		{
			if (controller == null) return;
			inState += delta * speed;
			foreach (string[] t in controller.transitions)
			{
				if (t[0] != state && (t[0] != "*" || t[2] == state)) continue;
				float seconds;
				bool timed = float.TryParse(t[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
				if (timed ? inState < seconds : !triggers.Remove(t[1])) continue;
				state = t[2];
				inState = 0;
				return;
			}
		}

		internal override Component CopyFor(GameObject target)
		{
			Animator copy = (Animator)base.CopyFor(target);
			copy.triggers = new HashSet<string>(triggers);
			copy.values = new Dictionary<string, object>(values);
			return copy;
		}
	}
}
