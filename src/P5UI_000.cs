/*
 * Hooks four NGUI buttons to click handlers when the component starts. Each handler only writes a
 * debug line naming its button, so none of them logs in or starts anything yet.
 */
using UnityEngine;

public class P5UI_000 : MonoBehaviour {

	#region prpperty

	public GameObject m_LoginButton;
	public GameObject m_GPButton;
	public GameObject m_FBButton;
	public GameObject m_StartButton;

	#endregion

	#region unity function

	void Start() {
		Init();
	}

	#endregion

	#region interface method

	/// <summary>
	/// Each onClick is assigned with =, which replaces any handler already on that button, so
	/// calling Init again still leaves one handler per button.
	/// </summary>
	public void Init() {
		UIEventListener.Get(m_LoginButton).onClick	= OnLoginClick;
		UIEventListener.Get(m_GPButton).onClick 	= OnGPClick;
		UIEventListener.Get(m_FBButton).onClick		= OnFBClick;
		UIEventListener.Get(m_StartButton).onClick	= OnStartClick;
	}

	#endregion



	#region private method

	private void OnLoginClick(GameObject i_Go) {
		Debug.Log( "P5UI_000 OnLoginClick" );
	}

	private void OnGPClick(GameObject i_Go) {
		Debug.Log( "P5UI_000 OnGPClick" );
	}

	private void OnFBClick(GameObject i_Go) {
		Debug.Log( "P5UI_000 OnFBClick" );
	}

	private void OnStartClick(GameObject i_Go) {
		Debug.Log( "P5UI_000 OnStartClick" );
	}

	#endregion
}
