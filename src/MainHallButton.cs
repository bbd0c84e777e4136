/*
 * Drives one stage button: Setup stores the stage and whether it can be played, greys and tints
 * the button to match, fills the value labels and the optional requirement labels, and draws the
 * stage number from sprites. OnPress fires d_OnItemClick with the stored stage on release, but
 * only for an active button and only when no drag happened since the press.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MainHallButton : MBehaviour {
    public UISprite[] m_word = new UISprite[4];
    public UISprite buttonSprite;
    public UILabel m_TaiValue;
    public UILabel m_DeValue;
    public UILabel m_Condition;
    public UILabel m_needCoin;
    public GameObject m_CoinUp, m_ExpUp;
    public GameObject grey;
    public Action<int> d_OnItemClick;

    private string m_Key;
    private bool active;
    private bool isDragged;

    private int stage;

    /// <summary>
    /// Digit sprites indexed by digit value; SetStageWord reads them for the tens and units slots.
    /// </summary>
    private static string[] numSprite = { "PICCmn08j", "PICCmn08a", "PICCmn08b", "PICCmn08c", "PICCmn08d", "PICCmn08e", "PICCmn08f", "PICCmn08g", "PICCmn08h", "PICCmn08i" };

    public void Setup(int i_Tai, int i_De, string i_Condition, string i_needCoin, int i_Stage, string i_key, bool _active)
    {
        active = _active;
        m_Key = i_key;
        stage = i_Stage;
        grey.SetActive(!active);
        buttonSprite.spriteName = active? "BTN30002a": "BTN30002b";
        m_TaiValue.text = StringFunction.MjCoinString(i_Tai);
        m_DeValue.text = StringFunction.MjCoinString(i_De);
        // A null condition means the tier is unlocked, so both requirement labels are hidden.
        if (i_Condition != null)
        {
            m_Condition.text = i_Condition;
            m_needCoin.text = i_needCoin;
            m_Condition.gameObject.SetActive(true);
            m_needCoin.gameObject.SetActive(true);
        }
        else
        {
            m_Condition.gameObject.SetActive(false);
            m_needCoin.gameObject.SetActive(false);
        }
        
        // Stage indexes are zero-based, so index 19 is drawn as 20.
        SetStageWord(i_Stage + 1);
        for (int i = 0; i < m_word.Length; i++)
        {
            m_word[i].color = active ? Color.white : Color.grey;
        }
    }
    /// <summary>
    /// Lays out four sprites: slots 0 and 3 frame the number, slot 1 holds the tens digit and slot
    /// 2 the units digit. Values up to 10 use a centred three-sprite layout with slot 1 hidden,
    /// e.g. 10 gives first 1 and second 0 and shows only numSprite[0] in slot 2.
    /// </summary>
    private void SetStageWord(int i_num)
    {
        int first = i_num / 10;
        int second = i_num % 10;
        // 20 uses its own four sprites and layout and returns early, so numSprite is never indexed
        // with a tens digit of 2.
        if(i_num == 20)
        {
            m_word[1].gameObject.SetActive(true);
            m_word[0].transform.localPosition = Vector3.right * -114;
            m_word[3].transform.localPosition = Vector3.right * 114;
            m_word[1].transform.localPosition = new Vector3(-38, 0, 0);
            m_word[2].transform.localPosition = new Vector3(38, 0, 0);

            m_word[0].spriteName = "PICCmn09e";
            m_word[1].spriteName = "PICCmn09f";
            m_word[2].spriteName = "PICCmn09b";
            m_word[3].spriteName = "PICCmn09g";
            return;
        }
        else
        {
            m_word[0].spriteName = "PICCmn09a";
            m_word[3].spriteName = "PICCmn09b";
        }
        if (i_num > 10)
        {
            m_word[1].gameObject.SetActive(true);
            m_word[0].transform.localPosition = Vector3.right * -114;
            m_word[3].transform.localPosition = Vector3.right * 114;
            m_word[1].transform.localPosition = new Vector3(-38, 0, 0);
            m_word[2].transform.localPosition = new Vector3(38, 0, 0);
        }
        else
        {
            m_word[1].gameObject.SetActive(false);
            m_word[0].transform.localPosition = Vector3.right * -80;
            m_word[3].transform.localPosition = Vector3.right * 80;
            m_word[2].transform.localPosition = Vector3.zero;
        }
        m_word[1].spriteName = numSprite[first];
        // A tens digit of 1 uses numSprite[0] instead of numSprite[1], e.g. 15 shows numSprite[0]
        // then numSprite[5].
        if(first == 1)
        {
            m_word[1].spriteName = numSprite[0];
        }       
        m_word[2].spriteName = numSprite[second];
    }
    
    void OnDrag(Vector2 delta){
        if(!isDragged){
        }
        isDragged = true;
    }
    
    void OnPress(bool pressed){
        if(!active)
            return;
        // A press clears the drag flag, so any OnDrag between the press and the release cancels
        // the click.
        if(pressed){
            isDragged = false;
            return;
        }
        if(isDragged) return;

        MasterAudio.PlaySoundAndForget("Click");
        if (d_OnItemClick != null)
        {
            d_OnItemClick(stage);
        }
    }
    
}
