/*
 * A selectable title badge. Setup shows the title and stores it as the key, Init makes a click
 * report that key through d_OnItemClick, and SetSelect toggles the highlight frame.
 */
using UnityEngine;
using System;

public class TitleItem : MonoBehaviour
{
	public UISprite m_TitleBack;
	public UISprite m_TitleWord1;
	public UISprite m_TitleWord2;
	public UISprite m_TitleWord3;
	public GameObject m_SelectFrame;

	public Action<string> d_OnItemClick;
	public string m_Key;

	public void Init()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}

	// 1. 初始化
	public void Setup(string title, bool i_IsSelect)
	{
		m_TitleBack.spriteName = MjConfig.Instance.titleBack[title];
		m_TitleWord1.spriteName = title;
		m_SelectFrame.SetActive(i_IsSelect);
		m_Key = title;
	}
	

	public void SetSelect(bool i_IsSelect)
	{
		m_SelectFrame.SetActive(i_IsSelect);
	}

	/// <summary>
	/// A click does nothing unless Init has run and a handler has been assigned to d_OnItemClick.
	/// </summary>
	void OnItemClick(GameObject i_Go){
		if(d_OnItemClick != null){
			d_OnItemClick(m_Key);
		}
	}
	public string GetKeyText() {
		return m_Key;
	}
}
