/*
 * Dialog with apply and cancel buttons. Start calls Init to bind both, and each click only writes
 * a log line naming this class and the button.
 */
using UnityEngine;

public class P5UI_123 : MonoBehaviour {

	#region prpperty

	public GameObject m_ApplyButton;
	public GameObject m_CancelButton;
	#endregion

	#region unity function

	void Start() {
		Init();
	}
	#endregion

	#region interface method

	public void Init() {
		UIEventListener.Get(m_ApplyButton).onClick	= OnApplyClick;
		UIEventListener.Get(m_CancelButton).onClick 	= OnCancelClick;
	}
	#endregion

	#region private method

	private void OnApplyClick(GameObject i_Go) {
		Debug.Log( "P5UI_123 OnApplyClick" );
	}
	
	private void OnCancelClick(GameObject i_Go) {
		Debug.Log( "P5UI_123 OnCancelClick" );
	}

	#endregion
}
