/*
 * Shows three text labels that outside code fills through the setters, and binds a print button
 * and a login button to handlers that only log.
 */
using UnityEngine;

public class P5UI_001 : MonoBehaviour {

	#region prpperty

	public UILabel m_NowUID;
	public UILabel m_NewUID;
	public UILabel m_MCode;

	public GameObject m_PrintButton;
	public GameObject m_LoginButton;

	#endregion

	#region unity function

	void Start() {
		Init();
	}

	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_PrintButton).onClick	= OnPrintClick;
		UIEventListener.Get(m_LoginButton).onClick	= OnLoginClick;
	}

	/// <summary>
	/// The setters write straight into the labels, so the label references must be assigned in the
	/// inspector before any setter is called.
	/// </summary>
	public void SetNowUID(string i_text) {
		m_NowUID.text = i_text;
	}

	public void SetNewUID(string i_text) {
		m_NewUID.text = i_text;
	}

	public void SetMCode(string i_text) {
		m_MCode.text = i_text;
	}
	#endregion

	#region private method

	private void OnPrintClick(GameObject i_Go) {
		Debug.Log( "P5UI_001 OnPrintClick" );
	}

	private void OnLoginClick(GameObject i_Go) {
		Debug.Log( "P5UI_001 OnLoginClick" );
	}

	#endregion
}
