/*
 * A daily-reward tile. Setup shows its icon, an "X n" count and a check mark, and stores a key.
 * Init must be called first to hook the click, which passes that key to d_OnItemClick if a handler
 * is set.
 */
using UnityEngine;
using System;

public class DailyItem : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_Count;
    public GameObject m_Check;
    public string m_Key;

    public Action< string > d_OnItemClick;

    public void Init()
    {
        // This assigns rather than adds the handler, so it replaces any earlier onClick on this
        // object.
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }
    public void Setup( string i_Icon , int i_Count , bool i_IsCheck , string i_key)
    {
        m_Icon.spriteName = i_Icon;
        m_Count.text = "X " + i_Count.ToString();
        m_Check.SetActive( i_IsCheck );

        m_Key = i_key;
    }
    public void SetCheck( bool i_IsCheck )
    {
        m_Check.SetActive(i_IsCheck);
    }
    void OnItemClick(GameObject i_Go)
    {
        if (d_OnItemClick != null)
        {
            d_OnItemClick(m_Key);
        }
    }
}
