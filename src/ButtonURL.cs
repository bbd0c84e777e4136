/*
 * Greys the sprite while pressed. On release it restores white, plays the Click sound and opens
 * URL with Application.OpenURL.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class ButtonURL : MonoBehaviour
{
	public string URL;

	private UISprite mySprite;

	private void Start()
	{
		this.mySprite = base.GetComponent<UISprite>();
	}

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			this.mySprite.color = Color.gray;
			return;
		}
		this.mySprite.color = Color.white;
		MasterAudio.PlaySoundAndForget("Click", 1f, null, 0f, null);
		Application.OpenURL(this.URL);
	}
}
