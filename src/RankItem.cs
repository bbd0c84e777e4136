/*
 * One leaderboard row, which Setup fills and shows and Disable hides.
 */
using UnityEngine;

public class RankItem : MBehaviour
{
	public UILabel m_RankValue;
	public UITexture m_Head;
	public UILabel m_PlayerName;
	public UISprite m_TitleBack;
	public UISprite m_TitleWord1;
	public UISprite m_TitleWord2;
	public UISprite m_TitleWord3;
	public UILabel m_CompareValue;

	// 1. 初始化
	public void Setup(int i_Rank, Texture i_Head, string i_Name, string title, string i_Compare)
	{
		m_RankValue.text = i_Rank.ToString();
		// m_Head is hidden on every call, and the Texture argument is not read.
		m_Head.enabled = false;
		m_PlayerName.text = i_Name;
		// The back sprite is looked up in MjConfig.Instance.titleBack by the title key. The same
		// string names the first word sprite, and only that word sprite is set.
		m_TitleBack.spriteName = MjConfig.Instance.titleBack[title];
		m_TitleWord1.spriteName = title;
		m_CompareValue.text = i_Compare;
		this.gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}
}
