/*
 * Holds one label whose text outside code replaces through SetMessage.
 */
using UnityEngine;

public class P5UI_021 : MonoBehaviour {

	#region prpperty

	public UILabel m_message;

	#endregion

	#region interface method

	public void SetMessage(string i_text) {
		m_message.text = i_text;
	}

	#endregion
}
