/*
 * Loads sound-effect and music clips from Resources when the component starts. Each named sound
 * group gets its own AudioSource on this GameObject, and its clips are stored in a second table
 * under the same key. Callers play an effect by group key plus either a list index or an ability
 * name, and start or stop music by track key. Sound and music mute flags are read from
 * PlayerPrefsManager at start, applied to every source in the matching table, and saved again on
 * each toggle. Start has to run before any play, stop or toggle call, because the tables are empty
 * until then.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// SoundPlayers and MusicPlayers map a key to an AudioSource. Clips uses the same keys as
	/// SoundPlayers and holds an ArrayList of clips per group, except "Abilities" and
	/// "AbilityPreviews", which hold a Hashtable keyed by ability name.
	/// </summary>
	public System.Collections.Hashtable SoundPlayers, MusicPlayers, Songs, Clips;

	/// <summary>
	/// These flags track the sources' mute state only while mute is changed through the toggle
	/// methods, which flip each source and the flag together.
	/// </summary>
	public bool soundmuted = false, musicmuted = false;

	public StateManager state;
	
	public SoundManager()
	{	
		SoundPlayers = new System.Collections.Hashtable();
		MusicPlayers = new System.Collections.Hashtable();
		Songs = new System.Collections.Hashtable();
		Clips = new System.Collections.Hashtable();
	}
	
	public virtual void Start()
	{
		
		System.Collections.ArrayList dotConnectClips = new System.Collections.ArrayList();
		// Files numbered 1 to 12 fill list indices 0 to 11, so PlaySound("DotConnect", 0) plays
		// DotDropDotConnect1. A missing file loads as null and still takes its slot.
		for (var i = 1; i <= 12; i++)
			dotConnectClips.Add(Resources.Load("Sounds/Dots/DotDropDotConnect" + i) as AudioClip);
		// Hashtable.Add throws on a repeated key, so every group key used below must be distinct.
		SoundPlayers.Add("DotConnect", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["DotConnect"] as AudioSource).volume = .315f;
		Clips.Add("DotConnect", dotConnectClips);
		
		System.Collections.ArrayList dotPopLongClips = new System.Collections.ArrayList();
		for (var i = 1; i <= 3; i++)
			dotPopLongClips.Add(Resources.Load("Sounds/Dots/DotDropDotPop" + i) as AudioClip);
		SoundPlayers.Add("DotPopLong", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["DotPopLong"] as AudioSource).volume = .72f;
		Clips.Add("DotPopLong", dotPopLongClips);
		
		System.Collections.ArrayList dotPopShortClips = new System.Collections.ArrayList();
		for (var i = 1; i <= 4; i++)
			dotPopShortClips.Add(Resources.Load("Sounds/Dots/DotDropDotPopShort" + i) as AudioClip);
		SoundPlayers.Add("DotPopShort", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["DotPopShort"] as AudioSource).volume = .45f;
		Clips.Add("DotPopShort", dotPopShortClips);
		
		System.Collections.ArrayList tapDotPressClips = new System.Collections.ArrayList();
		for (var i = 1; i <= 5; i++)
			tapDotPressClips.Add(Resources.Load("Sounds/Dots/DotDropTapDotPress" + i) as AudioClip);
		SoundPlayers.Add("TapDotPress", gameObject.AddComponent(typeof(AudioSource)));
		// No volume is set for this group, so the AudioSource keeps its default volume.
		Clips.Add("TapDotPress", tapDotPressClips);
		
		var tapDotPopClips = new System.Collections.ArrayList();
		for (var i = 1; i <= 2; i++)
			tapDotPopClips.Add(Resources.Load("Sounds/Dots/DotDropTapDotPop" + i) as AudioClip);
		SoundPlayers.Add("TapDotPop", gameObject.AddComponent(typeof(AudioSource)));
		Clips.Add("TapDotPop", tapDotPopClips);
		
		System.Collections.ArrayList fastDotPopClips = new System.Collections.ArrayList();
		for (var i = 1; i <= 3; i++)
			fastDotPopClips.Add(Resources.Load("Sounds/Dots/DotDropFastDotPop" + i) as AudioClip);
		SoundPlayers.Add("FastDotPop", gameObject.AddComponent(typeof(AudioSource)));
		Clips.Add("FastDotPop", fastDotPopClips);
		
		System.Collections.ArrayList wildDotClips = new System.Collections.ArrayList();
		wildDotClips.Add(Resources.Load("Sounds/Dots/DotDropWildDotOpen") as AudioClip);
		wildDotClips.Add(Resources.Load("Sounds/Dots/DotDropWildDotClose") as AudioClip);
		SoundPlayers.Add("WildDot", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["WildDot"] as AudioSource).volume = .58f;
		Clips.Add("WildDot", wildDotClips);
		
		System.Collections.ArrayList generalClips = new System.Collections.ArrayList();
		// Callers depend on this order: index 0 is damage, 1 is game over and 2 is second chance.
		generalClips.Add(Resources.Load("Sounds/DotDropTakeDamage") as AudioClip);
		generalClips.Add(Resources.Load("Sounds/DotDropGameOver") as AudioClip);
		generalClips.Add(Resources.Load("Sounds/DotDropSecondChance") as AudioClip);
		SoundPlayers.Add("Damage", gameObject.AddComponent(typeof(AudioSource)));
		Clips.Add("Damage", generalClips);
		
		var abilityNames = new String[]{"Heal", "Bomb", "Chill", "Shield", "Morph"};
		var abilityClips = new Hashtable();
		var abilityPreviewClips = new Hashtable();
		// The loop runs once for each of the five names and loads a main clip and a preview clip
		// per ability, keyed by name. The string overload of PlaySound reads these tables.
		for (var i = 0; i < 5; i++)
		{
			abilityClips.Add(abilityNames[i], Resources.Load("Sounds/Powerups/DotDrop" + abilityNames[i]) as AudioClip);
			abilityPreviewClips.Add(abilityNames[i], Resources.Load("Sounds/Powerups/DotDrop" + abilityNames[i] + "Preview") as AudioClip);
		}
		SoundPlayers.Add("Abilities", gameObject.AddComponent(typeof(AudioSource)));
		Clips.Add("Abilities", abilityClips);
		
		SoundPlayers.Add("AbilityPreviews", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["AbilityPreviews"] as AudioSource).volume = .65f;
		Clips.Add("AbilityPreviews", abilityPreviewClips);
		
		System.Collections.ArrayList buttonSoundClips = new System.Collections.ArrayList();
		buttonSoundClips.Add(Resources.Load("Sounds/DotDropMenuClick") as AudioClip);
		buttonSoundClips.Add(Resources.Load("Sounds/DotDropMenuClick2") as AudioClip);
		buttonSoundClips.Add(Resources.Load("Sounds/DotDropMenuClick3") as AudioClip);
		// Index 3 of the button group is the power-ready clip, not a click.
		buttonSoundClips.Add(Resources.Load("Sounds/PowerReady") as AudioClip);
		SoundPlayers.Add("ButtonSounds", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["ButtonSounds"] as AudioSource).volume = .6f;
		Clips.Add("ButtonSounds", buttonSoundClips);
		
		System.Collections.ArrayList scoreCountClip = new System.Collections.ArrayList();
		scoreCountClip.Add(Resources.Load("Sounds/ScoreCount") as AudioClip);
		SoundPlayers.Add("GameOverScreen", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["GameOverScreen"] as AudioSource).volume = .6f;
		Clips.Add("GameOverScreen", scoreCountClip);
		
		System.Collections.ArrayList fireworkClips = new System.Collections.ArrayList();
		fireworkClips.Add(Resources.Load("Sounds/FireworksExplode") as AudioClip);
		fireworkClips.Add(Resources.Load("Sounds/FireworksExplode2") as AudioClip);
		fireworkClips.Add(Resources.Load("Sounds/FireworksLaunch") as AudioClip);
		
		SoundPlayers.Add("FireWorks", gameObject.AddComponent(typeof(AudioSource)));
		(SoundPlayers["FireWorks"] as AudioSource).volume = 1;
		(SoundPlayers["FireWorks"] as AudioSource).loop = false;
		Clips.Add("FireWorks", fireworkClips);

		MusicPlayers.Add("MenuSong", gameObject.AddComponent(typeof(AudioSource)));
		(MusicPlayers["MenuSong"] as AudioSource).clip = Resources.Load("Music/DotDropMenuSong") as AudioClip;
		(MusicPlayers["MenuSong"] as AudioSource).volume = .2f;
		(MusicPlayers["MenuSong"] as AudioSource).loop = true;

		// The menu song loops and the in-game song plays once.
		MusicPlayers.Add("IngameSong", gameObject.AddComponent(typeof(AudioSource)));
		(MusicPlayers["IngameSong"] as AudioSource).clip = Resources.Load("Music/Ingame") as AudioClip;
		(MusicPlayers["IngameSong"] as AudioSource).volume = .25f;
		(MusicPlayers["IngameSong"] as AudioSource).loop = false;

		// The saved value is converted to an int, and anything above 0 means muted. Both branches
		// set every source explicitly, so the sources match the saved preference.
		if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("soundmute")) > 0)
		{
			foreach (String i in SoundPlayers.Keys)
				(SoundPlayers[i] as AudioSource).mute = true;
			soundmuted = true;
		}
		else
		{		
			foreach (String i in SoundPlayers.Keys)
				(SoundPlayers[i] as AudioSource).mute = false;
			soundmuted = false;
		}
		
		if (PlayerPrefsManager.toInt(PlayerPrefsManager.getValue("musicmute")) > 0)
		{
			foreach (String i in MusicPlayers.Keys)
				(MusicPlayers[i] as AudioSource).mute = true;
			musicmuted = true;
		}
		else
		{			
			foreach (String i in MusicPlayers.Keys)
				(MusicPlayers[i] as AudioSource).mute = false;	
			musicmuted = false;
		}
		state = (StateManager)gameObject.GetComponent("StateManager");
	}

	/// <summary>
	/// Each effect source has its mute flipped and is stopped, so a sound still playing ends at the
	/// toggle. After unmuting, button clip 1 plays as feedback. The new state is saved as 1 or 0
	/// and returned.
	/// </summary>
	public virtual bool ToggleSoundMute()
	{
		foreach (String i in SoundPlayers.Keys)
		{
			AudioSource tempSound = SoundPlayers[i] as AudioSource;
			tempSound.mute = !tempSound.mute;
			tempSound.Stop();
		}
		soundmuted = !soundmuted;

		if (!soundmuted) PlaySound("ButtonSounds", 1);
		
		if (soundmuted) PlayerPrefsManager.setValue("soundmute", 1);
		else PlayerPrefsManager.setValue("soundmute", 0);
		
		return soundmuted;
	}

	/// <summary>
	/// Music sources are not stopped, so a playing song keeps running silently while muted and is
	/// heard again once unmuted.
	/// </summary>
	public virtual bool ToggleMusicMute()
	{
		foreach (String i in MusicPlayers.Keys)
		{
			AudioSource tempMusic = MusicPlayers[i] as AudioSource;
			tempMusic.mute = !tempMusic.mute;
		}
		musicmuted = !musicmuted;
		
		if (musicmuted) PlayerPrefsManager.setValue("musicmute", 1);
		else PlayerPrefsManager.setValue("musicmute", 0);
		
		return musicmuted;
	}

	/// <summary>
	/// Returns a boxed bool for "sound" or "music" and null for any other string, so callers must
	/// cast the result.
	/// </summary>
	public virtual object GetMute(String sm)
	{
		if (sm == "sound") return soundmuted;
		if (sm == "music") return musicmuted;
		return null;
	}

	public virtual AudioSource GetSource(String title)
	{
		return SoundPlayers[title] as AudioSource;
	}
	
	/// <summary>
	/// Works only for groups stored as an ArrayList. An unknown key or an ability group gives null
	/// and throws, and an index past the list end throws. Each group has one source, so a new clip
	/// cuts off the previous clip in that group.
	/// </summary>
	public virtual void PlaySound(String sound, int clip)
	{
		(SoundPlayers[sound] as AudioSource).clip = (Clips[sound] as System.Collections.ArrayList)[clip] as AudioClip;
		(SoundPlayers[sound] as AudioSource).Play();
	 }
	
	/// <summary>
	/// Only the "Abilities" and "AbilityPreviews" groups store a Hashtable. An ability name that is
	/// not in the table yields a null clip.
	/// </summary>
	public virtual void PlaySound(String sound, String clip)
	{
		(SoundPlayers[sound] as AudioSource).clip = (Clips[sound] as Hashtable)[clip] as AudioClip;
		(SoundPlayers[sound] as AudioSource).Play();
	
	}
	
	/// <summary>
	/// Looks the key up in the effect table, not the music table.
	/// </summary>
	public virtual void StopSound(String song)
	{
		(SoundPlayers[song] as AudioSource).Stop();
	}

	/// <summary>
	/// AudioSource.Play restarts the track from its start if it is already playing.
	/// </summary>
	public virtual void PlayMusic(String song)
	{
		(MusicPlayers[song] as AudioSource).Play();
	}

	public virtual void StopMusic(String song)
	{
		(MusicPlayers[song] as AudioSource).Stop();
	}

	public virtual void Update(){}

	public virtual void OnDestroy(){}
}
