/*
 * Slides a settings panel between a closed and an open local position using a four-state machine.
 * The settings button and the back wall change the state, and Update advances it every frame.
 * Opening shows the function group and the back wall at once, while closing hides them only when
 * the panel reaches the closed end. The arrow sprite flips to show which way the panel will go
 * next.
 */
using UnityEngine;

public class P5UI_110 : MonoBehaviour {

	#region prpperty

	public enum MoveState
	{
		CloseStop,
		OpenMove,
		OpenStop,
		CloseMove
	}

	/// <summary>
	/// Elapsed slide time, kept between 0 and m_MaxTime. Opening counts it up and closing counts it
	/// down from its current value, so reversing in mid-slide carries on from where the panel is.
	/// </summary>
	public float m_NowTime;
	public float m_MaxTime;
	public MoveState m_State;
	public Vector3 m_OpenPos;
	public Vector3 m_ClosePos;
	public Transform m_MovePanel;
	public UISprite m_Arrow;

	public GameObject m_fuctionGroup;
	public GameObject m_SettingButton;
	public GameObject m_BackWallButton;
	public GameObject m_MusicButton;
	public GameObject m_SoundButton;
	public GameObject m_SpeedButton;
	public GameObject m_ServiceButton;
	public GameObject m_CreditButton;
	public GameObject m_ExitButton;


	public UILabel m_musicSwitch;
	public UILabel m_soundSwitch;
	public UILabel m_speedValue;

	#endregion

	#region unity function

	void Start() {
		Init();
	}

	/// <summary>
	/// Uses unscaled time, so the slide still runs while Time.timeScale is 0. Example: with
	/// m_MaxTime 0.5 and m_NowTime 0.2, t is 0.4 and the panel sits 40% of the way from closed to
	/// open.
	/// </summary>
	void Update () {
		if(m_State == MoveState.OpenMove){
			m_NowTime += Time.unscaledDeltaTime;

			float l_t = m_NowTime / m_MaxTime;
			// On overshoot, snaps to the exact end position and clamps the timer, so the next
			// close starts from m_MaxTime.
			if(m_NowTime > m_MaxTime){
				m_MovePanel.localPosition = m_OpenPos;
				m_State = MoveState.OpenStop;
				m_NowTime = m_MaxTime;
			}
			else{
				m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, l_t);
			}
		}
		else if(m_State == MoveState.CloseMove){
			m_NowTime -= Time.unscaledDeltaTime;
			
			float l_t = m_NowTime / m_MaxTime;
			if(m_NowTime < 0){
				m_MovePanel.localPosition = m_ClosePos;
				m_State = MoveState.CloseStop;
				m_NowTime = 0;

				// The group is hidden only here, so it stays visible for the whole closing slide.
				m_fuctionGroup.SetActive(false);
				m_BackWallButton.SetActive(false);
			}
			else{
				m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, l_t);
			}
		}
	}
	#endregion

	#region interface method

	/// <summary>
	/// Resets to the closed, stopped state with the group and back wall hidden. m_MaxTime must be
	/// above zero because Update divides by it.
	/// </summary>
	public void Init() {
		m_MovePanel.localPosition	= m_ClosePos;
		m_State 					= MoveState.CloseStop;
		m_NowTime 					= 0;
		m_Arrow.flip				= UIBasicSprite.Flip.Nothing;

		m_fuctionGroup.SetActive(false);
		m_BackWallButton.SetActive(false);

		UIEventListener.Get(m_SettingButton).onClick	= OnSettingClick;
		UIEventListener.Get(m_BackWallButton).onClick	= OnBackWallClick;
		UIEventListener.Get(m_MusicButton).onClick		= OnMusicClick;
		UIEventListener.Get(m_SoundButton).onClick		= OnSoundClick;
		UIEventListener.Get(m_SpeedButton).onClick		= OnSpeedClick;
		UIEventListener.Get(m_ServiceButton).onClick	= OnServiceClick;
		UIEventListener.Get(m_CreditButton).onClick		= OnCreditClick;
		UIEventListener.Get(m_ExitButton).onClick		= OnExitClick;
	}

	public void SetMusicSwitch(string i_text) {
		m_musicSwitch.text = i_text;
	}

	public void SetSoundSwitch(string i_text) {
		m_soundSwitch.text = i_text;
	}

	public void SetSpeedValue(string i_text) {
		m_speedValue.text = i_text;
	}
	#endregion

	#region private method

	/// <summary>
	/// A click during CloseMove reverses the slide. The group is still active at that point, so
	/// only the back wall needs to be shown again.
	/// </summary>
	private void OnSettingClick(GameObject i_Go) {
		if(m_State == MoveState.CloseStop){
			m_fuctionGroup.SetActive(true);
			m_BackWallButton.SetActive(true);
			m_State = MoveState.OpenMove;
			m_Arrow.flip = UIBasicSprite.Flip.Vertically;
		}
		else if(m_State == MoveState.CloseMove){
			m_BackWallButton.SetActive(true);
			m_State = MoveState.OpenMove;
			m_Arrow.flip = UIBasicSprite.Flip.Vertically;
		}
		else if(m_State == MoveState.OpenMove || m_State == MoveState.OpenStop){
			m_BackWallButton.SetActive(false);
			m_State = MoveState.CloseMove;
			m_Arrow.flip = UIBasicSprite.Flip.Nothing;
		}
	}

	/// <summary>
	/// Starts closing from any state. In CloseStop the first Update step takes the timer below 0,
	/// and the panel settles at the closed end straight away.
	/// </summary>
	private void OnBackWallClick(GameObject i_Go) {
		m_State = MoveState.CloseMove;
		m_Arrow.flip = UIBasicSprite.Flip.Nothing;
		m_BackWallButton.SetActive(false);
	}

	private void OnMusicClick(GameObject i_Go) {
		Debug.Log( "OnMusicClick" );
	}

	private void OnSoundClick(GameObject i_Go) {
		Debug.Log( "OnSoundClick" );
	}

	private void OnSpeedClick(GameObject i_Go) {
		Debug.Log( "OnSpeedClick" );
	}

	private void OnServiceClick(GameObject i_Go) {
		Debug.Log( "OnServiceClick" );
	}

	private void OnCreditClick(GameObject i_Go) {
		Debug.Log( "OnCreditClick" );
	}

	private void OnExitClick(GameObject i_Go) {
		Debug.Log( "OnExitClick" );
	}

	#endregion
}
