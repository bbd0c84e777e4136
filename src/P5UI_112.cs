/*
 * Chat panel: AddMessage appends a line to the text list, and the send button logs the input's
 * current text without clearing the input or adding the text to the list.
 */
using UnityEngine;

public class P5UI_112 : MonoBehaviour {

	#region prpperty

	public GameObject m_SendButton;
	public UITextList m_TextList;
	public UIInput m_Input;
	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_SendButton).onClick = OnSendClick;
	}

	public void AddMessage(string i_text) {
		m_TextList.Add(i_text);
	}
	#endregion

	#region private method

	private void OnSendClick(GameObject i_Go) {
		Debug.Log( "Input Text = " + m_Input.value );
	}

	#endregion
}
