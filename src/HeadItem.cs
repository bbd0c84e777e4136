/*
 * A selectable avatar tile. Setup shows a texture, a selection frame and a small badge for the
 * account type, and stores a key that is separate from the image. Init must hook the click, which
 * passes that key to d_OnItemClick when a handler is set.
 */
using UnityEngine;
using System;

public class HeadItem : MonoBehaviour
{
    public enum HeadType
    {
        Normal = 0,
        FB,
        GP,
    }
    public UITexture m_HeadTexture;
    public GameObject m_SelectFrame;
	public UISprite m_TypeIcon;
    public string m_Key;

    public Action< string > d_OnItemClick;
	
    public void Init()
    {
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }
    public void Setup(Texture i_Texture, bool i_IsSelect,HeadType i_type, string i_key )
    {
        // A null texture leaves whatever texture the tile already showed, so a reused tile keeps
        // its previous picture.
        if( i_Texture != null )
        {
            m_HeadTexture.mainTexture = i_Texture;
        }
        m_SelectFrame.SetActive(i_IsSelect);


        // The Normal type hides the badge, while FB and GP each show their own badge sprite.
        if (i_type == HeadType.Normal)
        {
            m_TypeIcon.gameObject.SetActive(false);
        }
        else if (i_type == HeadType.GP)
        {
            m_TypeIcon.gameObject.SetActive(true);
            m_TypeIcon.spriteName = "PICCmn00b";
        }
        else if (i_type == HeadType.FB)
        {
            m_TypeIcon.gameObject.SetActive(true);
            m_TypeIcon.spriteName = "PICCmn01b";
        }

        m_Key = i_key;
    }
    public void SetSelect(bool i_IsSelect )
    {
        m_SelectFrame.SetActive(i_IsSelect);
    }
    void OnItemClick(GameObject i_Go)
    {
        if (d_OnItemClick != null )
        {
            d_OnItemClick(m_Key);
        }
    }

    public string GetKeyText()
    {
        return m_Key;
    }

	
}
