// Stand-in for the mobile plug-ins' event dispatch, written from how the game calls it: each
// service answers a call a frame later, as the phone's side would, and prints what it answers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CEvent
{
	public object data;
}

public class EventDispatcher
{
	readonly List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();

	public void addEventListener(string name, Action listener) { listeners.Add(new KeyValuePair<string, Delegate>(name, listener)); }

	public void addEventListener(string name, Action<CEvent> listener) { listeners.Add(new KeyValuePair<string, Delegate>(name, listener)); }

	public void removeEventListener(string name, Action<CEvent> listener)
	{
		listeners.RemoveAll(l => l.Key == name && Equals(l.Value, listener));
	}

	public void dispatch(string name, object data)
	{
		foreach (KeyValuePair<string, Delegate> l in listeners.Where(l => l.Key == name).ToList())
		{
			if (l.Value is Action) ((Action)l.Value)();
			else ((Action<CEvent>)l.Value)(new CEvent { data = data });
		}
	}

	// The answer to a call, printed and dispatched on the next frame.
	protected void Answer(string service, string name, object data)
	{
		PlugIns.Later(() => {
			UnityEngine.Debug.Log("[" + service + "] answers " + name);
			dispatch(name, data);
		});
	}
}

public static class PlugIns
{
	static readonly Queue<Action> answers = new Queue<Action>();
	static PlugInAnswers runner;

	internal static void Later(Action answer)
	{
		if (runner == null) runner = (PlugInAnswers)new GameObject("PlugInAnswers").AddComponent(typeof(PlugInAnswers));
		answers.Enqueue(answer);
	}

	internal static void Deliver()
	{
		for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
	}

	// Every service as it is when the app starts.
	public static void Reset()
	{
		answers.Clear();
		runner = null;
		FlurryAgent.Instance = new FlurryAgent();
		GooglePlayConnection.instance = new GooglePlayConnection();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.instance = new GooglePlayManager();
		GameCenterManager.Reset();
		AndroidInAppPurchaseManager.instance = new AndroidInAppPurchaseManager();
		InAppPurchaseManager.instance = new InAppPurchaseManager();
		SPFacebook.instance = new SPFacebook();
		AndroidTwitterManager.instance = new AndroidTwitterManager();
		IOSSocialManager.instance = new IOSSocialManager();
		IOSNative.instance = new IOSNative();
	}
}

public class PlugInAnswers : MonoBehaviour
{
	void Update() { PlugIns.Deliver(); }
}
