/*
 * Drives a slide-out player bar showing a name, turn text, coins and a title built from up to
 * three word sprites. MoveState cycles through four states: arrow clicks start a move, and Update
 * advances m_NowTime with unscaled time. Update lerps the panel along the way and settles into a
 * stop state at either end. m_NowTime runs from 0 (closed) to m_MaxTime (open), so reversing
 * mid-move continues from the current point. The lobby button asks for confirmation before
 * returning to the menu.
 */
using UnityEngine;

public class P5UI_MA2_PlayerInfo : MBehaviour {

	public float m_NowTime;
	public float m_MaxTime;
	
	public MoveState m_State;
	
	public Vector3 m_OpenPos;
	public Vector3 m_ClosePos;
	public Transform m_MovePanel;
	public UISprite m_ArrowIcon;
	public GameObject m_functionGroup;
	
	public UILabel m_PlayerName;
	public UILabel m_GameSatae;
	
	public UISprite m_TitleBack;
	public UISprite m_TitleWord1;
	public UISprite m_TitleWord2;
	public UISprite m_TitleWord3;
	public UILabel m_CoinValue;

	
	public GameObject m_ArrowButton;
	public GameObject m_LobbyButton;
	public GameObject m_TextureButton;
	
	public enum MoveState{
		CloseStop,
		OpenMove,
		OpenStop,
		CloseMove,
	}
	
	/// <summary>
	/// With showing true the bar starts fully open and at once begins closing; otherwise it is
	/// placed closed and stopped.
	/// </summary>
	public void Setup(string playerName, string turn, string coin, bool showing = false)
	{
		m_PlayerName.text = playerName;
		m_GameSatae.text = turn;
		m_CoinValue.text = coin;
		SetActive(true);
		
		if(showing)
		{	
			m_MovePanel.localPosition = m_OpenPos;
			m_State = MoveState.CloseMove;
			
			m_NowTime = m_MaxTime;
			m_ArrowIcon.flip = UIBasicSprite.Flip.Nothing;
		}
		else
		{
			m_MovePanel.localPosition = m_ClosePos;
			
			m_State = MoveState.CloseStop;

			m_NowTime = 0.0f;
			m_ArrowIcon.flip = UIBasicSprite.Flip.Nothing;
			m_functionGroup.SetActive(false);
		}


		// The function group shows while the bar slides closed; CloseMove hides it again once fully
		// closed.
		m_functionGroup.SetActive(showing);
	}
	
	void Start () {
		Init();
	}
	
	void Update () {
		if(m_State == MoveState.OpenMove){
			// Unscaled time keeps the slide moving even when the game's time scale is changed or
			// zero.
			m_NowTime += Time.unscaledDeltaTime;
			// Progress is a fraction of m_MaxTime; for example, 0.15 s of 0.3 s lerps halfway from
			// closed to open.
			float m_NowTimePro = m_NowTime / m_MaxTime;
			if(m_NowTime > m_MaxTime){
				m_MovePanel.localPosition = m_OpenPos;
				m_State = MoveState.OpenStop;
				m_NowTime = m_MaxTime;
			}else{
				
				m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, m_NowTimePro);	
			}
		}else if(m_State == MoveState.CloseMove){
			m_NowTime -= Time.unscaledDeltaTime;
			// Closing counts the same timer down, so the lerp runs in reverse; below zero the
			// panel snaps to the closed position.
			float m_NowTimePro = m_NowTime / m_MaxTime;
			if(m_NowTime < 0){
				m_MovePanel.localPosition = m_ClosePos;
				m_State = MoveState.CloseStop;
				m_NowTime = 0;
				m_functionGroup.SetActive(false);
			}else{
				m_MovePanel.localPosition = Vector3.Lerp(m_ClosePos, m_OpenPos, m_NowTimePro);	
			}
		}
	}
	
	public void Init(){
		UIEventListener.Get(m_ArrowButton).onClick = OnArrowClick;
		UIEventListener.Get(m_LobbyButton).onClick = OnLobbyClick;
	}
	
	public void SetPlayName(string i_name){
		m_PlayerName.text = i_name;
	}
	
	public void SetGameState(string i_text){
		m_GameSatae.text = i_text;
	}
	
	public void SetTitle(string i_TitleID){
		m_TitleBack.spriteName = "";
		m_TitleWord1.spriteName = "";
		m_TitleWord2.spriteName = "";
		m_TitleWord3.spriteName = "";
	}
	/// <summary>
	/// A word passed as the literal string "null" hides that word sprite instead of setting its
	/// name.
	/// </summary>
	public void SetTitle(string i_back, string i_word1, string i_word2, string i_word3){
		m_TitleBack.spriteName = i_back;	
		if(i_word1 == "null"){
			m_TitleWord1.gameObject.SetActive(false);
		}else{
			m_TitleWord1.gameObject.SetActive(true);
			m_TitleWord1.spriteName = i_word1;
		}
		if(i_word2 == "null"){
			m_TitleWord2.gameObject.SetActive(false);
		}else{
			m_TitleWord2.gameObject.SetActive(true);
			m_TitleWord2.spriteName = i_word2;
		}
		if(i_word3 == "null"){
			m_TitleWord3.gameObject.SetActive(false);
		}else{
			m_TitleWord3.gameObject.SetActive(true);
			m_TitleWord3.spriteName = i_word3;
		}
	}
	
	
	
	public void SetCoinValue(int i_value){
		m_CoinValue.text = i_value.ToString();
	}
	
	void OnArrowClick(GameObject i_Go){
		// Opening from fully closed shows the function group first. Reversing a closing move keeps
		// the current time, so the bar turns back from where it is.
		if(m_State == MoveState.CloseStop){
			m_functionGroup.SetActive(true);
			m_State = MoveState.OpenMove;
			m_ArrowIcon.flip = UIBasicSprite.Flip.Vertically;
		}else if(m_State == MoveState.CloseMove){
			m_State = MoveState.OpenMove;
			m_ArrowIcon.flip = UIBasicSprite.Flip.Vertically;
		}else if(m_State == MoveState.OpenMove || m_State == MoveState.OpenStop){
			m_State = MoveState.CloseMove;
			m_ArrowIcon.flip = UIBasicSprite.Flip.Nothing;
		}
	}
	
	void OnLobbyClick(GameObject i_Go){	
		ConfirmationWindow.Create(TextLocalization.Language.text("confirmQuit"), OnConfirmQuit);	
	}

	void OnConfirmQuit(bool confirm){		
		if(confirm){
			MjGameControl.instance.ReturnToMenu();
		}
	}
	

	void OnTextureClick(GameObject i_Go){
		Debug.Log("P5UI_MA2_PlayerInfo OnTextureClick");
	}
	
}
