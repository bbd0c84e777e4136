/*
 * A selectable flower tile with a back and an icon sprite. Init hooks the click, and clicks report
 * the key to d_OnItemClick when a handler is set.
 */
using UnityEngine;
using System;

public  class FlowerItem : MonoBehaviour
{
	public UISprite m_FlowerBack;
	public UISprite m_FlowerIcon;
	public GameObject m_SelectFrame;
	public string m_Key;
	
	public Action<string> d_OnItemClick;
	
	public void Init()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}
	
	public void Setup(string i_back, string i_icon, bool i_IsSelect)
	{
		m_FlowerBack.spriteName = i_back;
		m_FlowerIcon.spriteName = i_icon;
		m_SelectFrame.SetActive(i_IsSelect);
		// Only the icon name becomes the key, so tiles that differ only in back sprite share a
		// key.
		m_Key = i_icon;
	}
	public void SetSelect(bool i_IsSelect)
	{
		m_SelectFrame.SetActive(i_IsSelect);
	}
	void OnItemClick(GameObject i_Go)
	{
		if (d_OnItemClick != null)
		{
			d_OnItemClick(m_Key);
		}
	}
	public string GetKeyText()
	{
		return m_Key;
	}
}
