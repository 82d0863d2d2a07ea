using UnityEngine;

/// <summary>
/// Toggles music or effects; the line object shows while the sound is muted.
/// </summary>
public class AudioButton : MonoBehaviour
{
	private bool active = true;
	public bool forMusic;
	public GameObject line;

	public void Click()
	{
		// active begins true, as the sound plays, so the first click mutes and shows the line.
		active = !active;
		line.SetActive (!active);
		if (forMusic)
		{
			if (active)
			{
				SoundManager.instance.UnMuteMusic ();
			}
			else
			{
				SoundManager.instance.MuteMusic ();
			}
		}
		else
		{
			if (active)
			{
				SoundManager.instance.UnMuteFX ();
			} 
			else
			{
				SoundManager.instance.MuteFX ();
			}
		}
	}
}
