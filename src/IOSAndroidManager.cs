using UnityEngine;

[System.Serializable]
public partial class IOSAndroidManager : MonoBehaviour
{

	[System.NonSerialized]
	public static string TWITTER_CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	[System.NonSerialized]
	public static string TWITTER_CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	
	// Use this for initialization
	public virtual void Start () {
		//adding faceboko event listeners
		 
		//adding error and cancel event listeners
		SPFacebook.instance.addEventListener("facebook_inited", OnInit);
		// Facebook, Twitter and the iOS social manager all share these handlers, so they cannot
		// tell which service raised the event.
		SPFacebook.instance.addEventListener("authentication_succeeded", OnAuth);
		SPFacebook.instance.addEventListener("post_failed", OnPostFailed);
		SPFacebook.instance.addEventListener("post_succeeded", OnPost);
		SPFacebook.instance.addEventListener("game_focus_changed", OnFocusChanged);		
		
		//init the api, surce and APP ID should be setup in the settings window
		SPFacebook.instance.Init();

		//we should always init twitter before use
		if(Application.platform == RuntimePlatform.Android) {
			// Twitter is set up here only on Android. On iOS, posts go through IOSSocialManager
			// below.
			AndroidTwitterManager.instance.addEventListener("twitter_inited", OnInit);
			AndroidTwitterManager.instance.addEventListener("authentication_succeeded", OnAuth);
			AndroidTwitterManager.instance.addEventListener("post_succeeded", OnPost);
			AndroidTwitterManager.instance.addEventListener("post_failed", OnPostFailed);
			
			//init the api with your consumer pub and private key
			AndroidTwitterManager.instance.Init(TWITTER_CONSUMER_KEY, TWITTER_CONSUMER_SECRET);

		}
		
		//Adding some event listners for both Twitter and Facebook
		//if Sharing API succedded
		//if Sharing API Failed
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			IOSNative.instance.Init();
			IOSSocialManager.instance.addEventListener("facebook_post_success", OnPost);
			IOSSocialManager.instance.addEventListener("twitter_post_success", OnPost);
			IOSSocialManager.instance.addEventListener("facebook_post_failed", OnPostFailed);
			IOSSocialManager.instance.addEventListener("twitter_post_failed", OnPostFailed);
		}

		// Runs on every platform after the social setup. IAPInit itself acts only on iOS and
		// Android.
		GCManager.GCInit();
		IAPManager.IAPInit();
	}
	
	void OnFocusChanged (CEvent e)
	{
		// e.data must be a boxed bool or this cast throws. Losing focus freezes time, and
		// regaining it always sets 1, not any earlier scale.
		if (!((bool)e.data) )
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}

	}
	
	
	void OnInit ()
	{

		//Facebook or Twitter is inited
	}
	
	void OnAuth ()
	{
		//player is autorised
	}
	
	void OnPost ()
	{
		//media successfully posted
	}
	
	void OnPostFailed ()
	{
	}

	public virtual void Update () {
	}
}
