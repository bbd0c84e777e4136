/*
 * Player header for the lobby. Setters fill the name, level, coin and stone labels, the head
 * button's texture, and the title's word and background sprites. Clicking the head only logs.
 */
using UnityEngine;

public class P5UI_120Lobby : MonoBehaviour {
	
	#region prpperty

	public GameObject m_HeadButton;
	public UILabel m_PlayerName;
	public UILabel m_LevelValue;
	public UISprite m_TitleBack;
	public UISprite m_TitleWord;
	public UILabel m_CoinValue;
	public UILabel m_StoneValue;
	#endregion
	
	#region unity function
	
	void Start() {
		Init();
	}
	#endregion
	
	#region interface method
	
	public void Init() {
		UIEventListener.Get(m_HeadButton).onClick	= OnHeadClick;
	}

	/// <summary>
	/// The head button object must carry a UITexture, and the texture is assigned to it directly.
	/// </summary>
	public void SetHeadTexture(Texture i_texture) {
		UITexture l_BannerTexture	= m_HeadButton.GetComponent<UITexture>();
		l_BannerTexture.mainTexture = i_texture;
	}
	public void SetPlayName(string i_name) {
		m_PlayerName.text = i_name;
	}

	public void SetLevelValue(int i_value) {
		m_LevelValue.text = i_value.ToString();
	}

	/// <summary>
	/// Both arguments are sprite names from each sprite's atlas: the word sprite comes first and
	/// the background second.
	/// </summary>
	public void SetTitle(string i_word,string i_back) {
		m_TitleWord.spriteName	= i_word;
		m_TitleBack.spriteName	= i_back;
	}

	public void SetCoinValue(int i_value) {
		m_CoinValue.text = i_value.ToString();
	}

	public void SetStoneValue(int i_value) {
		m_StoneValue.text = i_value.ToString();
	}
	#endregion
	
	#region private method
	
	private void OnHeadClick(GameObject i_Go) {
		Debug.Log( "P5UI_120Lobby OnHeadClick" );
	}
	
	#endregion
}
