/*
 * Plays sound effects, voice callouts and music muting. Awake adds four AudioSources at runtime
 * and fills each clip array from Resources, replacing any values set in the inspector. Each play
 * method picks a random clip from its array and plays it on its own source only if that source is
 * idle. A request made while its source is playing is dropped, not queued. Effects and callouts
 * can still overlap.
 */
using UnityEngine;
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public AudioSource calloutSource;
	public AudioSource fxClickSource;
	public AudioSource fxBoopSource;
	public AudioSource fxWrongSource;
	//Callouts
	public AudioClip[] calloutsBad;
	public AudioClip[] calloutsGood;
	public AudioClip[] calloutsGeneric;
	public AudioClip[] calloutsEndErrors;
	public AudioClip[] calloutsEnd;
	public AudioClip[] calloutsBeginning;

	public AudioClip[] FXClick;
	public AudioClip[] FXBoop; 
	public AudioClip[] FXWrong;
	public AudioClip[] FXOther;

	void Awake ()
	{
		// The first SoundManager to wake claims instance.
		if (!instance) {
			instance = this;
		}
		// One source per category, so a click, a boop, an error sound and a callout can play at
		// the same time.
		calloutSource = gameObject.AddComponent<AudioSource> ();
		calloutSource.playOnAwake = false;
		fxClickSource = gameObject.AddComponent<AudioSource> ();
		fxClickSource.playOnAwake = false;
		fxBoopSource = gameObject.AddComponent<AudioSource> ();
		fxBoopSource.playOnAwake = false;
		fxWrongSource = gameObject.AddComponent<AudioSource> ();
		fxWrongSource.playOnAwake = false;
		calloutsBad = Resources.LoadAll<AudioClip> ("SoundFX/Callouts/Bad");
		calloutsGood = Resources.LoadAll<AudioClip> ("SoundFX/Callouts/Good");
		calloutsGeneric = Resources.LoadAll<AudioClip>("SoundFX/Callouts/Generic");
		calloutsEndErrors = Resources.LoadAll<AudioClip>("SoundFX/Callouts/End/Errors");
		calloutsEnd = Resources.LoadAll<AudioClip> ("SoundFX/Callouts/End");
		calloutsBeginning = Resources.LoadAll<AudioClip> ("SoundFX/Callouts/Beginning");
		FXClick = Resources.LoadAll<AudioClip> ("SoundFX/FX/Click");
		FXBoop = Resources.LoadAll<AudioClip> ("SoundFX/FX/Boop");
		FXWrong = Resources.LoadAll<AudioClip> ("SoundFX/FX/Wrong");
		FXOther = Resources.LoadAll<AudioClip>	("SoundFX/FX");
	}
	public void Click ()
	{
		// The index is drawn before the idle check. An empty clip array gives index 0, and the
		// lookup throws when the source is idle.
		int clipToPlay = Random.Range (0, FXClick.Length);
		if (!fxClickSource.isPlaying) 
		{
			fxClickSource.clip = FXClick [clipToPlay];
			fxClickSource.Play ();
		}
	}
	public void Boop ()
	{
		int clipToPlay = Random.Range (0, FXBoop.Length);
		if (!fxBoopSource.isPlaying) 
		{
			fxBoopSource.clip = FXBoop [clipToPlay];
			fxBoopSource.Play ();
		}
	}
	public void Wrong ()
	{
		int clipToPlay = Random.Range (0, FXWrong.Length);
		if (!fxWrongSource.isPlaying) 
		{
			fxWrongSource.clip = FXWrong [clipToPlay];
			fxWrongSource.Play ();
		}
	}

	//VOICE CALLOUTS

	public void CalloutGeneric ()
	{
		int clipToPlay = Random.Range (0, calloutsGeneric.Length);
		// All callout methods share calloutSource, so any callout blocks every other callout until
		// it ends.
		if (!calloutSource.isPlaying)
		{
			calloutSource.clip = calloutsGeneric [clipToPlay];
			calloutSource.Play ();
		}
	}
	public void CalloutBeginning ()
	{
		int clipToPlay = Random.Range (0, calloutsBeginning.Length);
		if (!calloutSource.isPlaying)
		{
			calloutSource.clip = calloutsBeginning[clipToPlay];
			calloutSource.Play ();
		}
	}
	public void CalloutEnd ()
	{
		int clipToPlay = Random.Range (0, calloutsEnd.Length);
		if (!calloutSource.isPlaying)
		{
			calloutSource.clip = calloutsEnd [clipToPlay];
			calloutSource.Play ();
		}
	}
	public void CalloutGood ()
	{
		int clipToPlay = Random.Range (0, calloutsGood.Length);
		if (!calloutSource.isPlaying)
		{
			calloutSource.clip = calloutsGood [clipToPlay];
			calloutSource.Play ();
		}
	}
	public void CalloutBad ()
	{
		int clipToPlay = Random.Range (0, calloutsBad.Length);
		if (!calloutSource.isPlaying)
		{
			calloutSource.clip = calloutsBad [clipToPlay];
			calloutSource.Play ();
		}
	}


	public void MuteFX()
	{
		// Muting effects also silences the voice callouts.
		calloutSource.mute = true;
		fxBoopSource.mute = true;
		fxClickSource.mute = true;
		fxWrongSource.mute = true;
	}

	public void UnMuteFX()
	{
		calloutSource.mute = false;
		fxBoopSource.mute = false;
		fxClickSource.mute = false;
		fxWrongSource.mute = false;
	}

	public void MuteMusic()
	{
		// Music plays on the first child's AudioSource, which this class does not create.
		gameObject.transform.GetChild (0).GetComponent<AudioSource> ().mute = true;
	}
	public void UnMuteMusic()
	{
		gameObject.transform.GetChild (0).GetComponent<AudioSource> ().mute = false;
	}
}
