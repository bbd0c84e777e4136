/*
 * Greys the sprite while pressed. On release it restores white, plays the Click sound and
 * deactivates the parent object, which takes this button with it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class CloseParentObject : MonoBehaviour
{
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
		base.transform.parent.gameObject.SetActive(false);
	}
}
