/*
 * Shows the end-of-match report: total money change, experience, current and previous level, plus
 * one row per player of money change, money left and name. Start calls Init, which wires the four
 * buttons to handlers that only write a debug log line. Callers fill the labels through the Set
 * methods, in any order.
 */
using UnityEngine;

public class P5UI_MA5_TotalReport : MonoBehaviour {
	public UILabel m_MoneyValue;
	public UILabel m_ExpValue;
	public UILabel m_NowLevel;
	public UILabel m_LastLevel;
	public GameObject m_NextButton;
	public GameObject m_LobbyButton;
	public GameObject m_FBButton;
	public GameObject m_GPButton;
	/// <summary>
	/// These three arrays are indexed by player row, and SetPlayerInfo needs each one to have an
	/// element at the index it gets, or it throws.
	/// </summary>
	public UILabel[] m_deltaMoney;
	public UILabel[] m_lastMoney;
	public UILabel[] m_PlayerName;

	void Start() {
		Init();
	}

	public void Init() {
		UIEventListener.Get(m_NextButton).onClick = OnNextClick;
		UIEventListener.Get(m_LobbyButton).onClick = OnLobbyClick;
		UIEventListener.Get(m_FBButton).onClick = OnFBClick;
		UIEventListener.Get(m_GPButton).onClick = OnGPClick;
	}
	/// <summary>
	/// Positive values get a leading plus, e.g. 250 shows "+250". Zero shows "0", and negatives
	/// keep their own minus, e.g. -80 shows "-80".
	/// </summary>
	public void SetMoneyValue(int i_money){
		if(i_money>0){
			m_MoneyValue.text = "+"+i_money;
		}else{
			m_MoneyValue.text = i_money+"";
		}
	}
	public void SetExpValue(int i_exp){
		m_ExpValue.text = i_exp+"";
	}
	public void SetNowLevel(int i_level){
		m_NowLevel.text = i_level+"";
	}
	public void SetLastLevel(int i_level){
		m_LastLevel.text = i_level+"";
	}
	public void SetPlayerInfo(int i_index, int i_deltaMoney, int i_lastMoney, string i_name){
		if(i_deltaMoney>0){
			m_deltaMoney[i_index].text = "+" + i_deltaMoney;
		}else{
			m_deltaMoney[i_index].text = i_deltaMoney+"";
		}
		m_lastMoney[i_index].text = i_lastMoney+"";
		// Appending "" turns a null name into empty label text instead of null.
		m_PlayerName[i_index].text = i_name+"";
	}

	void OnNextClick(GameObject i_Go) {
		Debug.Log("P5UI_MA5_TotalReport OnNextClick");
	}

	void OnLobbyClick(GameObject i_Go) {
		Debug.Log("P5UI_MA5_TotalReport OnLobbyClick");
	}
	
	void OnFBClick(GameObject i_Go) {
		Debug.Log("P5UI_MA5_TotalReport OnFBClick");
	}
	
	void OnGPClick(GameObject i_Go) {
		Debug.Log("P5UI_MA5_TotalReport OnGPClick");
	}

}
