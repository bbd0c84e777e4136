/*
 * A stage button. Setup writes the stakes, the condition and the entry cost, grays out inactive
 * stages, and shows the stage number with two digit sprites. A press fires only on release, and
 * only if the stage is active and no drag happened in between. It then plays the "Click" sound and
 * passes the key to d_OnItemClick.
 */
using UnityEngine;
using System;

public class NormalGameItem : MBehaviour
{
    /// <summary>
    /// This array is indexed by digit value 0 to 9.
    /// </summary>
    private static string[] numSprite = new string[] { "PICCmn08j", "PICCmn08a", "PICCmn08b", "PICCmn08c", "PICCmn08d", "PICCmn08e", "PICCmn08f", "PICCmn08g", "PICCmn08h", "PICCmn08i" };

    /// <summary>
    /// All four slots are tinted, but only slots 1 and 2 show digits.
    /// </summary>
    public UISprite[] m_word = new UISprite[4];
    public GameObject m_CoinUp;
    public GameObject m_ExpUp;
    public UISprite buttonSprite;
    public UILabel m_TaiValue;
    public UILabel m_DeValue;
    public UILabel m_Condition;
    public UILabel m_needCoin;
    public GameObject grey;
    private string m_Key;
    private bool active;

    public Action<string> d_OnItemClick;

    private bool isDragged;

    public void Setup(int i_Tai, int i_De, string i_Condition, int i_needCoin, int i_Stage, string i_key, bool _active)
    {
        active = _active;
        m_Key = i_key;

        // The gray overlay is shown only when the stage is inactive.
        grey.SetActive(!active);
        buttonSprite.spriteName= active ? "BTN30002a" : "BTN30002b";

        m_TaiValue.text = i_Tai.ToString();
        m_DeValue.text = i_De.ToString();
        m_Condition.text = i_Condition;
        m_needCoin.text = i_needCoin.ToString();

        SetStageWord(i_Stage);
        for (int i = 0 ; i < m_word.Length ; i++ )
        {
            m_word[i].color = active ? Color.white : Color.grey;

        }
    }

    private void SetStageWord(int i_num)
    {
        // For example, 12 gives i10=1 and i1=2, with both digits at ±38. 7 gives i10=0, which
        // hides slot 1 and centers slot 2. i_num must be between 0 and 99, or numSprite is indexed
        // out of range.
        int i10 = i_num / 10;
        int i1 = i_num % 10;
        if (i_num >= 10)
        {
            m_word[1].gameObject.SetActive(true);
            m_word[1].transform.localPosition = new Vector3(-38, 0, 0);
            m_word[2].transform.localPosition = new Vector3(38, 0, 0);
        }
        else
        {
            m_word[1].gameObject.SetActive(false);
            m_word[2].transform.localPosition = Vector3.zero;
        }

        m_word[1].spriteName = numSprite[i10];
        m_word[2].spriteName = numSprite[i1];

        
    }

    /// <summary>
    /// NGUI sends this while the finger drags. The flag stops a scroll gesture from counting as a
    /// click on release.
    /// </summary>
    void OnDrag( Vector2 delta )
    {
        isDragged = true;
    }

    void OnPress( bool pressed )
    {
        // An inactive stage ignores both press and release.
        if (!active) 
        {
            return; 
        }
        
        if( pressed)
        {
            // The drag flag is cleared on press down, so only a drag after this press cancels the
            // click.
            isDragged = false;
        }
        else
        {
            if (isDragged)
            {
                return;
            }

            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

            if (d_OnItemClick != null)
            {
                d_OnItemClick(m_Key);
            }
        }
    }
}
