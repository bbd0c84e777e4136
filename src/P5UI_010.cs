/*
 * Login form: Init binds the login button, and a click logs the typed UID with a fixed mask in
 * place of the password, which this class never reads.
 */
using UnityEngine;

public class P5UI_010 : MonoBehaviour {

	#region prpperty

	public UIInput m_UID;
	public UIInput m_Pass;
	public UILabel m_message;

	public GameObject m_LoginButton;

	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_LoginButton).onClick	= OnLoginClick;
	}

	public void SetMessage(string i_text) {
		m_message.text = i_text;
	}
	#endregion

	#region private method

	private void OnLoginClick(GameObject i_Go) {
		Debug.Log( "UID = "+m_UID.value+" , PassWord = ***" );
	}

	#endregion
}
