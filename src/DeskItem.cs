/*
 * A selectable table-skin tile. Init hooks the click, Setup sets the sprite and the selection
 * frame, and clicks pass the key to d_OnItemClick when it is set.
 */
using UnityEngine;
using System;

public class DeskItem : MonoBehaviour
{
    public UISprite m_DeskIcon;
    public GameObject m_SelectFrame;
    public string m_Key;

    public Action<string> d_OnItemClick;

    public void Init()
    {
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }

    public void Setup(string i_icon, bool i_IsSelect )
    {
        m_DeskIcon.spriteName = i_icon;
        m_SelectFrame.SetActive(i_IsSelect);

        // The key is the icon's sprite name, so two tiles with the same icon give the same key.
        m_Key = i_icon;
    }
    public void SetSelect(bool i_IsSelect )
    {
        m_SelectFrame.SetActive(i_IsSelect);
    }
    void OnItemClick(GameObject i_Go)
    {
        if( d_OnItemClick != null )
        {
            d_OnItemClick(m_Key );
        }
    }
    public string GetKeyText()
    {
        return m_Key;
    }
}
