/*
 * Open activates this object and then shows the given message in its label.
 */
using UnityEngine;

public class P5UI_124 : MonoBehaviour {

	#region prpperty

	public UILabel m_message;

	#endregion

	#region interface method

	public void Open(string i_message) {
		this.gameObject.SetActive(true);
		m_message.text = i_message;
	}

	#endregion
}
