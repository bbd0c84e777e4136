/*
 * A timed-stage entry that only displays values. Setup writes the stage name, the stakes, the
 * condition and the entry cost, and optionally a banner message and the time left. The key it
 * stores can be read back with GetKeyText, but this item hooks no click itself.
 */
using UnityEngine;

public class InTimeItem : MonoBehaviour
{
    public UILabel m_UpMessage;
    public UILabel m_StageName;
    public UILabel m_LastTime;
    public UILabel m_TaiValue;
    public UILabel m_DeValue;
    public UILabel m_Condition;
    public UILabel m_needCoin;

    private string m_Key;

    public void Setup(string i_upMessage, string i_stageName, string i_lastTime, int i_Tai, int i_De, string i_Condition, string i_needCoin, string i_key)
    {
        // A null message leaves the banner as it was, while an empty one hides it.
        if (i_upMessage != null)
        {
            if (i_upMessage.Length < 1)
            {
                m_UpMessage.gameObject.SetActive(false);
            }
            else
            {
                m_UpMessage.gameObject.SetActive(true);
                m_UpMessage.text = i_upMessage;
            }
        }

        m_StageName.text = i_stageName;
        if (i_lastTime != null)
            m_LastTime.text = i_lastTime;

        // Both stakes go through StringFunction.MjCoinString, while the condition and cost strings
        // are shown as passed.
        m_TaiValue.text = StringFunction.MjCoinString(i_Tai);
        m_DeValue.text = StringFunction.MjCoinString(i_De);
        m_Condition.text = i_Condition;
        m_needCoin.text = i_needCoin;
        m_Key = i_key;
    }
    public string GetKeyText()
    {
        return m_Key;
    }
}
