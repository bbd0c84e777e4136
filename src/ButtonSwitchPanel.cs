/*
 * On release, hides this button's parent object, shows targetPanel and plays the Click sound.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class ButtonSwitchPanel : MonoBehaviour
{
	public GameObject targetPanel;

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			return;
		}
		base.transform.parent.gameObject.SetActive(false);
		this.targetPanel.SetActive(true);
		MasterAudio.PlaySoundAndForget("Click", 1f, null, 0f, null);
	}
}
