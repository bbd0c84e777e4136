/*
 * Plays the Click sound through MasterAudio when a press is released.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			return;
		}
		MasterAudio.PlaySoundAndForget("Click", 1f, null, 0f, null);
	}
}
