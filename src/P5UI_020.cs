/*
 * Shows the current UID in a label that outside code sets, and binds a start button whose click
 * only writes a log line.
 */
using UnityEngine;

public class P5UI_020 : MonoBehaviour {

	#region prpperty

	public UILabel m_NowUID;
	public GameObject m_StartButton;

	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_StartButton).onClick	= OnStartClick;
	}

	public void SetNowUID(string i_text) {
		m_NowUID.text = i_text;
	}
	#endregion

	#region private method

	private void OnStartClick(GameObject i_Go) {
		Debug.Log( "P5UI_020 Start Button Click" );
	}

	#endregion
}
